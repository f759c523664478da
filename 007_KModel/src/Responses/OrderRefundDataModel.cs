namespace K.Model.Responses
{
    /// <summary>
    /// 单品退货返回模型
    /// </summary>
    public class OrderRefundDataModel
    {

        /// <summary>
        /// (必需) 可退销售订单(当前商品所属的销售订单号)
        /// </summary>
        public string orderId { get; set; }
        /// <summary>
        /// (必需) 当前可退商品金额    返回sale_num-refund_num时要+“.00”
        /// </summary>
        public string amount { get; set; }

        /// <summary>
        /// (必需) 销售数量
        /// </summary>
        public string sale_num { get; set; }

        /// <summary>
        /// (必需) 原销售订单已退数量
        /// </summary>
        public string refund_num { get; set; }

        /// <summary>
        /// (必需) 原销售订单已退金额
        /// </summary>
        public string refund_amount { get; set; }

        /// <summary>
        /// (必需) 单位
        /// </summary>
        public string unit { get; set; }

        /// <summary>
        /// (必需) 商品名称
        /// </summary>
        public string goods_name { get; set; }
    }
}
