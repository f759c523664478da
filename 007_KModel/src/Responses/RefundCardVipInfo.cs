namespace K.Model.Responses
{
    /// <summary>
    /// Card balances used on a refund. prints is object, so its shape is up to the payload.
    /// </summary>
    public class RefundCardVipInfo
    {
        /// <summary>
        /// 实体会员卡充值余额
        /// </summary>
        public string org_recharge_balance { get; set; }

        /// <summary>
        /// 实体会员卡兑赠余额
        /// </summary>
        public string org_e_change_balance { get; set; }

        /// <summary>
        /// 实体会员卡赠送余额
        /// </summary>
        public string org_gift_balance { get; set; }

        /// <summary>
        /// 实体会员卡账户余额
        /// </summary>
        public string org_account_balance { get; set; }

        /// <summary>
        /// 实体会员卡积分
        /// </summary>
        public string org_integral { get; set; }

        /// <summary>
        /// 写卡结果指令
        /// </summary>
        public object prints { get; set; }
    }
}
