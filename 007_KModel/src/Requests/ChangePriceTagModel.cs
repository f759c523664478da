/*
 * Request carrying only a token and an operation code, both strings.
 */
namespace K.Model.Requests
{
    public class ChangePriceTagModel
    {
        //token标识
        public string token { get; set; }

        //操作标识
        public string operate { get; set; }
    }
}
