using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 充值详情返回值
    /// </summary>
    public class OrderQueryRechargeDetailModel
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string order_id { get; set; }
        /// <summary>
        /// 充值机构编号
        /// </summary>
        public string brh_no { get; set; }
        /// <summary>
        /// 充值时间
        /// </summary>
        public string sale_time { get; set; }
        /// <summary>
        /// 充值人工号
        /// </summary>
        public string oper_no { get; set; }
        /// <summary>
        /// 充值人名称
        /// </summary>
        public string oper_name { get; set; }
        /// <summary>
        /// 充值机具号
        /// </summary>
        public string mac_no { get; set; }
        /// <summary>
        /// 会员编号
        /// </summary>
        public string vip_no { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string card_number { get; set; }
        /// <summary>
        /// 会员名称
        /// </summary>
        public string vip_name { get; set; }
        /// <summary>
        /// 会员电话
        /// </summary>
        public string vip_phone { get; set; }
        /// <summary>
        /// 会员类型 1老版本（金额、积分）2新版本会员（储值余额、赠送余额、账户余额、积分）
        /// </summary>
        public int vip_type { get; set; }
        /// <summary>
        /// 充值金额
        /// </summary>
        public string amount { get; set; }
        /// <summary>
        /// 充值金额--当前 当前剩余储值金额
        /// </summary>
        public string curr_recharge_balance { get; set; }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public string gift_amount { get; set; }
        /// <summary>
        /// 赠送金额--当前 当前剩余赠送金额
        /// </summary>
        public string curr_gift_balance { get; set; }
        /// <summary>
        /// 当前账户余额
        /// </summary>
        public string curr_balance { get; set; }
        /// <summary>
        /// 会员积分
        /// </summary>
        public string integral { get; set; }
        /// <summary>
        /// 当前积分--当前
        /// </summary>
        public string curr_integral { get; set; }
        /// <summary>
        /// 是否显示支付方式 1 显示
        /// </summary>
        public string pay_order { get; set; }
        /// <summary>
        /// 是否允许用储值余额抵扣 1允许 0不允许
        /// </summary>
        public string can_vip_deduct { get; set; }
        /// <summary>
        /// The per-method breakdown of the recharge amount.
        /// </summary>
        public List<PaysModel> pays { get; set; }
        /// <summary>
        /// 充值类型 2多充 4储值卡充值 6余额充值 
        /// 8 积分 10 成长值 28现金充值 100新会员订阅赠送记录  101新会员退订返还 102新会员退订返还回退 103新会员近期订阅续费
        /// 104新会员调整记录 105新会员退订扣除 106成长值兑换 107扣除成长值  420卡充值  430卡充值  470卡充值 (1:充值记录 2:赠送记录)
        /// </summary>
        public string recharge_type { get; set; }
        /// <summary>
        /// 完整说明，除退款外其他服务端都不做字段转换
        /// </summary>
        public string memo { get; set; }
        /// <summary>
        /// A nested list: each inner list is one group of payment lines. A null inner list is
        /// possible if the server sends null.
        /// </summary>
        public List<List<QueryOrderDetailPayInfo>> pay_info { get; set; }
    }

    /// <summary>
    /// Shared with OrderRefundCardDetailModel.pays, so changing it affects both refund and recharge
    /// details.
    /// </summary>
    public class PaysModel
    {
        /// <summary>
        /// 充值方式名称
        /// </summary>
        public string pay_name { get; set; }
        /// <summary>
        /// 充值方式金额
        /// </summary>
        public string pay_amt { get; set; }
    }
}
