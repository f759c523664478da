/*
 * Request with an operation code, a token and a raw request data string.
 */
namespace K.Model.Requests
{
    public class SetPosModel
    {
        public string operate { get; set; }
        public string token { get; set; }
        public string req_data { get; set; }
    }
}
