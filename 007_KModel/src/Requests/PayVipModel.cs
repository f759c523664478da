/*
 * Member payment request plus the parameter shape for member payments: PayVipModel carries the
 * member, coupons, row and amount, while PayParamModel groups oupon_ids, the member number and a
 * list of payment lines.
 */
using System.Collections.Generic;

namespace K.Model.Requests
{
    public class PayVipModel
    {
        //token标识
        public string token { get; set; }

        //操作标识
        public string operate { get; set; }

        //应用场景
        public string scene { get; set; }

        //会员号
        public string vip_no { get; set; }

        //优惠券号，多个优惠券以逗号刚开
        public string param { get; set; }

        //付款一行的行数
        public string row { get; set; }

        //付款金额
        public string amount { get; set; }

        //优惠券id
        public string coupon_id { get; set; }

        //是否验证密码
        public string is_verified_password { get; set; }

        //是否使用充值卡
        public string is_shopping_card { get; set; }

        //修改付款时
        public string is_cancel_edit { get; set; }
    }

    /// <summary>
    /// Keeps oupon_ids as one string beside a list of payment lines; the list stays null until
    /// assigned because no constructor creates it.
    /// </summary>
    public class PayParamModel
    {
        public string oupon_ids { get; set; }
        public string vip_no { get; set; }
        public List<PayDetailModel> pays { get; set; }
    }

    /// <summary>
    /// One payment line: a payment method code and its amount, both as text.
    /// </summary>
    public class PayDetailModel
    {
        public string pay_no { get; set; }
        public string pay_amt { get; set; }
    }
}
