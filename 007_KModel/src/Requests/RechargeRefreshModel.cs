/*
 * Recharge request on top of the base token and operation: plan, member, recharge type, recharge
 * and gift amounts, and a deduction flag, all strings.
 */
namespace K.Model.Requests
{
    public class RechargeRefreshModel : BaseRequestModel
    {
        //充值规则 id
        public string plan_id { get; set; }

        //会员号
        public string vip_no { get; set; }

        //充值类型
        public string recharge_type { get; set; }

        //充值金额
        public string recharge_amount { get; set; }

        //赠送金额
        public string gift_amount { get; set; }

        //补扣积分金额
        public string is_deduction { get; set; }

    }
}
