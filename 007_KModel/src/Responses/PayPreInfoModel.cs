namespace K.Model.Responses
{
    /// <summary>
    /// 快捷支付前的单据信息（pay/preinfo）
    /// </summary>
    public class PayPreInfoModel
    {
        /// <summary>
        /// 结果（1：可以支付）
        /// </summary>
        public string result { get; set; }
        /// <summary>
        /// 总数量
        /// </summary>
        public string total_qty { get; set; }
        /// <summary>
        /// 应付金额
        /// </summary>
        public string payable_amount { get; set; }
        /// <summary>
        /// 优惠金额
        /// </summary>
        public string discount_amount { get; set; }
        /// <summary>
        /// 兑换金额
        /// </summary>
        public string exchange_amount { get; set; }
    }
}
