using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Coupons that meet a threshold amount.
    /// </summary>
    public class GiftCouponListModel
    {
        /// <summary>
        /// 优惠券满足金额
        /// </summary>
        public string coupon_amt { get; set; }

        /// <summary>
        /// 优惠券列表
        /// </summary>
        public List<GiftCoupon> coupon_list { get; set; }
    }

    /// <summary>
    /// Selectable coupon line. amt and amount are separate keys.
    /// </summary>
    public class GiftCoupon
    {
        /// <summary>
        /// 可选优惠券行号
        /// </summary>
        public string line_id { get; set; }

        /// <summary>
        /// 优惠券平台名称
        /// </summary>
        public string type_name { get; set; }

        /// <summary>
        /// 优惠券编码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 优惠券金额
        /// </summary>
        public string amt { get; set; }

        /// <summary>
        /// 优惠券使用有效期
        /// </summary>
        public string usable_end_time { get; set; }

        /// <summary>
        /// 是否选择当前优惠劵
        /// </summary>
        public string is_select { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public string amount { get; set; }
    }
}
