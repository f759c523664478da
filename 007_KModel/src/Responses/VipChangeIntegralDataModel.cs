namespace K.Model.Responses
{
    /// <summary>
    /// 积分转余额回显数据
    /// </summary>
    public class VipChangeIntegralDataModel
    {
        /// <summary>
        /// 会员详情
        /// </summary>
        public QueryVipMDetailModel vip { get; set; }
        /// <summary>
        /// 需要打印东西
        /// </summary>
        public object prints { get; set; }

        /// <summary>
        /// 积分转余额规则
        /// </summary>
        public string integral_to_balance_rule { get; set; }
        /// <summary>
        /// 可兑换金额
        /// </summary>
        public string amount { get; set; }
    }
}
