using System;

namespace K.Model.Responses
{
    /// <summary>
    /// Member card details. All balances and points are strings, so arithmetic needs parsing first.
    /// </summary>
    public class CardVipModel
    {
        /// <summary>
        /// 会员编号
        /// </summary>
        public String vip_no { get; set; }
        /// <summary>
        /// 会员卡余额
        /// </summary>
        public String balance { get; set; }
        /// <summary>
        /// 会员类别编号
        /// </summary>
        public String category_no { get; set; }
        /// <summary>
        /// 会员类别名称
        /// </summary>
        public String category_name { get; set; }
        /// <summary>
        /// 会员电话
        /// </summary>
        public String telephone { get; set; }
        /// <summary>
        /// 会员姓名
        /// </summary>
        public String name { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public String card_number { get; set; }
        /// <summary>
        /// 积分
        /// </summary>
        public String integral { get; set; }
        /// <summary>
        /// 积分增加
        /// </summary>
        public String integral_add { get; set; }
        /// <summary>
        /// 充值余额
        /// </summary>
        public String recharge_balance { get; set; }
        /// <summary>
        /// 赠送余额
        /// </summary>
        public String gift_balance { get; set; }
        /// <summary>
        /// 兑换余额
        /// </summary>
        public String e_change { get; set; }
        /// <summary>
        /// 优惠券个数
        /// </summary>
        public String coupon_num { get; set; }
        /// <summary>
        /// 优惠
        /// </summary>
        public String preferential { get; set; }
        /// <summary>
        /// 额外优惠
        /// </summary>
        public String preferential_ext { get; set; }
        /// <summary>
        /// 是否ic卡
        /// </summary>
        public String is_iccard { get; set; }
        /// <summary>
        /// Has no doc comment, unlike the other fields.
        /// </summary>
        public String user_id { get; set; }
    }
}
