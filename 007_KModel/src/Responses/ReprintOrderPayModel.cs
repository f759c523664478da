namespace K.Model.Responses
{
    /// <summary>
    /// Payment line on a reprinted receipt.
    /// </summary>
    public class ReprintOrderPayModel
    {
        /// <summary>
        /// Row number.
        /// </summary>
        public string row { get; set; }
        /// <summary>
        /// 付款方式
        /// </summary>
        public string pay_name { get; set; }
        /// <summary>
        /// Payment source.
        /// </summary>
        public string pay_src { get; set; }
        /// <summary>
        /// 第三方支付写入的流水号
        /// </summary>
        public string pay_order { get; set; }
        /// <summary>
        /// 付款金额
        /// </summary>
        public string pay_amt { get; set; }
        /// <summary>
        /// 余额支付方式的余额情况
        /// </summary>
        public string pay_balance { get; set; }
        /// <summary>
        /// Extra payment info as a raw string.
        /// </summary>
        public string pay_ext_info { get; set; }
        /// <summary>
        /// 是否抹零，0不是抹零，1是抹零
        /// </summary>
        public string is_dibs { get; set; }
    }
}
