using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 优惠券
    /// </summary>
    public class CouponModel
    {
        /// <summary>
        /// 优惠券编码
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 优惠券标题
        /// </summary>
        public string title { get; set; }

        /// <summary>
        /// 优惠券副标题，非卡券显示说明文字，冲减显示冲减金额
        /// </summary>
        public string sub_title { get; set; }

        /// <summary>
        /// 优惠券类型（gift-卡券， cash-冲减， other-其它）
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// 优惠券类型（wx_coupon-微信卡券， wx_group-微信套餐券， zhi_fu_bao-支付宝卡券）
        /// </summary>
        public string image_type { get; set; }

        /// <summary>
        /// 优惠券类型名称（如：满减券，折扣券等）
        /// </summary>
        public string type_name { get; set; }

        /// <summary>
        /// 优惠券冲减金额，没有则此字段为空
        /// </summary>
        public string amount { get; set; }

        /// <summary>
        /// 优惠券折扣率，没有则此字段为空
        /// </summary>
        public string rate { get; set; }

        /// <summary>
        /// 优惠券有效期
        /// </summary>
        public string valid_time_desc { get; set; }

        /// <summary>
        /// 满足条件金额
        /// </summary>
        public string target_amount { get; set; }

        /// <summary>
        /// 满足条件金额显示内容
        /// </summary>
        public string target_amount_desc { get; set; }

        /// <summary>
        /// 优惠券图片链接
        /// </summary>
        public string image_url { get; set; }

        /// <summary>
        /// 优惠券门店适用范围
        /// </summary>
        public string branch_range_desc { get; set; }

        /// <summary>
        /// 优惠券不可用原因
        /// </summary>
        public List<string> unavailable_reasons { get; set; }

        /// <summary>
        /// 是否为做选择弹框显示用
        /// </summary>
        public string is_selected { get; set; }

        /// <summary>
        /// 是否选中
        /// </summary>
        public string @checked { get; set; }

        /// <summary>
        /// 是否可用，ture-可用，false-不可用
        /// </summary>
        public string is_valid { get; set; }
    }
}
