/*
 * Template entry with name, no and id, all strings without defaults.
 */
namespace K.Model.Responses
{
    public class TemlateDataModel
    {
        public string name { get; set; }
        public string no { get; set; }
        public string id { get; set; }


    }
}
