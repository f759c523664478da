/*
 * Hot menu setting request: operation and its type, a number, and raw request data.
 */
namespace K.Model.Requests
{
    public class SetHotMenuModel
    {
        public string token { get; set; }
        public string operate { get; set; }
        public string operate_type {  get; set; }
        public string no {  get; set; }
        public string req_data { get; set; }
    }
}
