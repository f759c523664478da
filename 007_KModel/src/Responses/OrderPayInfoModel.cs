namespace K.Model.Responses
{
    /// <summary>
    /// 结算内容提示
    /// </summary>
    public class OrderPayInfoModel
    {
        /// <summary>
        /// 是否快速收款
        /// </summary>
        public string is_quick_pay { get; set; }
        /// <summary>
        /// 是否兑换商品（0为没有兑换 1为有兑换）
        /// </summary>
        public string has_exchange { get; set; }
        /// <summary>
        /// 是否赠送商品（0为没有赠送 1为有赠送）
        /// </summary>
        public string has_gift { get; set; }
        /// <summary>
        /// 是否整单赠送商品（0为不包含整单赠送 1为有整单赠送）
        /// </summary>
        public string is_whole_item_gift { get; set; }
        /// <summary>
        /// 是否使用优惠券支付（0为没有使用优惠抵扣支付 1为有使用优惠券支付）
        /// </summary>
        public string coupon_pay_desc { get; set; }
        /// <summary>
        /// 是否会员扫码收款
        /// </summary>
        public string member_code_pay { get; set; }
    }
}
