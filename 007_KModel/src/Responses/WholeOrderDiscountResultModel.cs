namespace K.Model.Responses
{
    /// <summary>
    /// 全单折扣
    /// </summary>
    public class WholeOrderDiscountResultModel
    {
        /// <summary>
        /// 全单折扣值
        /// </summary>
        public string discount { get; set; }

        /// <summary>
        /// 全单原始总金额
        /// </summary>
        public string sum_amt { get; set; }

        /// <summary>
        /// 全单优惠金额
        /// </summary>
        public string sum_discount_amt { get; set; }

        /// <summary>
        /// 授权码
        /// </summary>
        public string auth_name { get; set; }
        /// <summary>
        /// 授权类型
        /// </summary>
        public string auth_type { get; set; }

        /// <summary>
        /// Message about the minimum price, returned with the discount result.
        /// </summary>
        public string min_price_msg { get; set; }

        /// <summary>
        /// 促销活动
        /// </summary>
        public string promote_name { get; set; }
    }
}
