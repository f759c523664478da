/*
 * Request to test a server by type and name with a timeout; timeout is the only integer field.
 */
namespace K.Model.Requests
{
    public class PingModel
    {
        //token标识
        public string token { get; set; }

        //服务器类型
        public string server_type { get; set; }

        //获取服务器地址
        public string server_name { get; set; }

        //超时时间
        public int timeout { get; set; }
    }
}
