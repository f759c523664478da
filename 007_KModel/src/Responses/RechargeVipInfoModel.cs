namespace K.Model.Responses
{
    /// <summary>
    /// vip_recharge_link
    /// </summary>
    public class RechargeVipInfoModel
    {
        /// <summary>
        /// 充值后余额合计
        /// </summary>
        public string balance { get; set; }
        /// <summary>
        /// 总账户赠送余额合计
        /// </summary>
        public string balance_add { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string card_number { get; set; }
        /// <summary>
        /// 会员类型名称
        /// </summary>
        public string category_name { get; set; }
        /// <summary>
        /// 会员类型编码
        /// </summary>
        public string category_no { get; set; }
        /// <summary>
        /// 电子储值余额
        /// </summary>
        public string e_change_balance { get; set; }
        /// <summary>
        /// 积分
        /// </summary>
        public string integral { get; set; }
        /// <summary>
        /// 积分合计增加值
        /// </summary>
        public string integral_add { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// IC卡余额合计
        /// </summary>
        public string recharge_balance { get; set; }
        /// <summary>
        /// IC卡总账户充值余额合计
        /// </summary>
        public string recharge_balance_add { get; set; }
        /// <summary>
        /// IC卡赠送余额合计
        /// </summary>
        public string gift_balance { get; set; }
        /// <summary>
        /// IC卡总账户赠送余额合计
        /// </summary>
        public string gift_balance_add { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        public string telephone { get; set; }
        /// <summary>
        /// 虚拟卡号
        /// </summary>
        public string vip_no { get; set; }
        /// <summary>
        /// 件额 未兑换的优惠金额。
        /// </summary>
        public string preferential { get; set; }
        /// <summary>
        /// 优惠券的数量。
        /// </summary>
        public string coupon_num { get; set; }
        /// <summary>
        /// 优惠券数量合计
        /// </summary>
        public string coupon_num_add { get; set; }
        /// <summary>
        /// 赠送金额合计
        /// </summary>
        public string sum_amt { get; set; }
        /// <summary>
        /// 账户有效期。
        /// </summary>
        public string expiration_time { get; set; }
    }
}
