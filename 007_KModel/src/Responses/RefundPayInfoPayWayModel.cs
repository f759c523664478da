namespace K.Model.Responses
{
    /// <summary>
    /// Minimal payment method entry: code, name and member flag.
    /// </summary>
    public class RefundPayInfoPayWayModel
    {
        /// <summary>
        ///  是否会员结算
        /// </summary>
        public string is_vip { get; set; }
        /// <summary>
        /// 支付方式编码
        /// </summary>
        public string pay_no { get; set; }
        /// <summary>
        /// 支付方式名称
        /// </summary>
        public string pay_name { get; set; }
    }
}
