namespace K.Model.Responses
{
    /// <summary>
    /// vip_recharge_link 
    /// </summary>
    public class RechargeSchemeModel
    {
        /// <summary>
        /// 角标
        /// </summary>
        public string row { get; set; }
        /// <summary>
        /// 方案ID
        /// </summary>
        public string plan_id { get; set; }
        /// <summary>
        /// 方案名称
        /// </summary>
        public string plan_name { get; set; }
        /// <summary>
        /// 充值金额
        /// </summary>
        public string amount { get; set; }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public string give_amount { get; set; }
        /// <summary>
        /// 当次充值赠送积分
        /// </summary>
        public string give_integral { get; set; }
        /// <summary>
        /// 是否有首次充值赠送
        /// </summary>
        public bool is_first { get; set; }
        /// <summary>
        /// 是否有生日赠送
        /// </summary>
        public bool is_date { get; set; }
        /// <summary>
        /// 是否有充值赠券
        /// </summary>
        public bool has_reward { get; set; }
        /// <summary>
        /// 优惠券数
        /// </summary>
        public string coupons_count { get; set; }
        /// <summary>
        /// 1充值送赠券又不进行立减、2充值赠券进行立减 备注：首次赠送与节日赠送无此属性
        /// </summary>
        public string real_pay_discount { get; set; }
    }
}
