/*
 * Request with a token, an operation code and a raw request data string.
 */
namespace K.Model.Requests
{
    public class OtherDeviceModel
    {
        public string token { get; set; }
        public string operate { get; set; }
        public string req_data { get; set; }
    }
}
