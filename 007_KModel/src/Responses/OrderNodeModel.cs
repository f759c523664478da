using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 外送单状态节点
    /// </summary>
    public class OrderNodeModel
    {
        /// <summary>
        /// 骑手名称
        /// </summary>
        public string rider_name { get; set; }
        /// <summary>
        /// 骑手电话
        /// </summary>
        public string rider_phone { get; set; }
        /// <summary>
        /// 配送方式类型，1：第三方配送（默认），2：快递配送
        /// </summary>
        public string delivery_type { get; set; }
        /// <summary>
        /// 快递公司编码
        /// </summary>
        public string express_code { get; set; }

        /// <summary>
        /// The delivery status nodes, in the order the server sends them.
        /// </summary>
        public List<NodeModel> nodes { get; set; }
    }

    /// <summary>
    /// 节点
    /// </summary>
    public class NodeModel
    {
        public string time { get; set; }
        public string desc { get; set; }
        /// <summary>
        /// The only bool in the node; it is a display flag that a malformed value will fail to
        /// deserialize into.
        /// </summary>
        public bool linevis { get; set; }
    }
}
