/*
 * Base for requests that send a token and an operation code.
 */
namespace K.Model.Requests
{
    public class BaseRequestModel
    {
        public string token { get; set; }//token标识
        public string operate { get; set; }//操作标识
    }
}
