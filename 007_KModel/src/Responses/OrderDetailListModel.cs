namespace K.Model.Responses
{
    /// <summary>
    /// 订单详情商品
    /// </summary>
    public class OrderDetailListModel
    {
        /// <summary>
        /// 商品编码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 计量单位
        /// </summary>
        public string unit { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public string price { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public string qty { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public string amt { get; set; }
    }
}
