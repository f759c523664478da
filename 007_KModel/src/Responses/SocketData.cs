using System;

namespace K.Model.Responses
{
    /// <summary>
    /// Socket通讯数据
    /// </summary>
    public class SocketData
    {
        /// <summary>
        /// 数据编码
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 响应数据 Low High Exception
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 消息内容
        /// </summary>
        public string cmd { get; set; }
        /// <summary>
        /// 数据包
        /// </summary>
        public object data { get; set; }
    }
}
