/*
 * One payment request shared by many payment kinds: method code and amount, card and coupon
 * details, points used and left, bank, wallet and scan flags, original order and flow numbers,
 * currency conversion and change. Every field is a string, so amounts, counts and flags travel as
 * text for the receiver to parse, and fields a payment kind does not fill stay null.
 */
namespace K.Model.Requests
{
    /// <summary>
    /// Flags are string codes rather than bool: is_confirm takes "0" or "1", and is_bank_pay means
    /// bank payment only when it equals "1", so an unset null counts as no.
    /// </summary>
    public class PayModel
    {
        //token标识
        public string token { get; set; }

        //操作标识
        public string operate { get; set; }

        //付款代码
        public string code { get; set; }

        //付款金额
        public string amount { get; set; }

        //密码
        public string password { get; set; }

        //应用场景
        public string scene { get; set; }

        //是否批量优惠券付款
        public string is_batch_coupon_pay { get; set; }

        //支付方式
        public string way { get; set; }

        //是否需要签字 0=无须确认  1=需要确认
        public string is_confirm { get; set; }

        //是否走银行支付 1:是  非1:否 作用是用于银商支付
        public string is_bank_pay { get; set; }

        //余额支付传的order_no
        public string pay_local_order { get; set; }

        //原单号（退货付款时用）
        public string pay_order { get; set; }

        //流水号
        public string pay_no { get; set; }

        //付款券的张数
        public string qty { get; set; }

        //是否60元优惠券
        public string is_promote_gift_coupon { get; set; }

        //卡号
        public string card_no { get; set; }

        //余额
        public string balance { get; set; }

        //发卡机构/商户编号
        public string issuer_merchant { get; set; }

        //小票号，提交给E+的一个唯一号
        public string flow_no { get; set; }

        //本次支付使用的积分
        public string current_integral { get; set; }

        //此次支付后的剩余积分
        public string total_integral { get; set; }

        //优惠券直接支付用prepay_type
        public string coupon_prepay_type { get; set; }

        //优惠券是否使用
        public string coupon_is_select { get; set; }

        //是否扫码
        public string is_scan { get; set; }

        //是否验证密码
        public string is_verified_password { get; set; }

        //是否继续云闪付(0:否,1:是),默认为否
        public string is_continue_wechat_pay { get; set; }

        //币种代码(人民币：001)
        public string currency_no { get; set; }

        //换算币种应找的金额
        public string cur_change_amt { get; set; }

        //找零金额，付款金额大于订单金额，返回找零的差价
        public string change_amt { get; set; }

        //支付宝nfc支付标识
        public string is_alipay_nfc { get; set; }

        //银联返回的输出类型
        public string output_type { get; set; }

        //银联返回的商户订单号
        public string out_trade_no { get; set; }
    }
}
