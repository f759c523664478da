namespace K.Model.Responses
{
    /// <summary>
    /// Discount result. In principle New_amount is Orig_amount minus Discount_amount, for example
    /// 100 minus 15 gives 85.
    /// </summary>
    public class DiscountDataModel
    {
        /// <summary>
        /// 付款金额
        /// </summary>
        public string Orig_amount { get; set; }

        /// <summary>
        /// 折扣金额
        /// </summary>
        public string Discount_amount { get; set; }

        /// <summary>
        /// 支付金额
        /// </summary>
        public string New_amount { get; set; }
    }
}
