namespace K.Model.Responses
{
    /// <summary>
    /// 挂单取单列表
    /// </summary>
    public class OrderListModel
    {
        /// <summary>
        /// 挂单编号
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 挂单时间
        /// </summary>
        public string time { get; set; }
        /// <summary>
        /// 会员姓名
        /// </summary>
        public string vip_name { get; set; }
        /// <summary>
        /// 挂单金额
        /// </summary>
        public string total_amount { get; set; }
    }
}
