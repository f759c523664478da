using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 退卡详情返回值
    /// </summary>
    public class OrderRefundCardDetailModel
    {
        /// <summary>
        /// 订单号
        /// </summary>
        public string order_id { get; set; }
        /// <summary>
        /// 机构编号
        /// </summary>
        public string brh_no { get; set; }
        /// <summary>
        /// 交易时间
        /// </summary>
        public string sale_time { get; set; }
        /// <summary>
        /// 收银员工号
        /// </summary>
        public string cashier_no { get; set; }
        /// <summary>
        /// 收银员姓名
        /// </summary>
        public string cashier_name { get; set; }
        /// <summary>
        /// 收银机号
        /// </summary>
        public string pos_no { get; set; }
        /// <summary>
        /// 余额
        /// </summary>
        public string balance { get; set; }
        /// <summary>
        /// 兑换值
        /// </summary>
        public string e_change { get; set; }
        /// <summary>
        /// 会员编号
        /// </summary>
        public string vip_no { get; set; }
        /// <summary>
        /// 实体卡号
        /// </summary>
        public string card_number { get; set; }
        /// <summary>
        /// 是否可退会员 1显示会员，0不显示会员（会员为空或者currency_no=2001时返回0）
        /// </summary>
        public string is_refund_vip { get; set; }
        /// <summary>
        /// 是否可退会员 1显示会员，0不显示会员（会员为空或者currency_no=2001时返回0）
        /// </summary>
        public string is_show_vip_refund_amount { get; set; }
        /// <summary>
        /// 退款方式
        /// </summary>
        public string refund_type_name { get; set; }
        /// <summary>
        /// 会员姓名(不存在则返回空字符串)
        /// </summary>
        public string vip_name { get; set; }
        /// <summary>
        /// 手机号(不存在则返回空字符串)
        /// </summary>
        public string vip_telephone { get; set; }
        /// <summary>
        /// 会员类型(1：老会员，2：新会员)
        /// </summary>
        public int vip_type { get; set; }
        /// <summary>
        /// 储值余额(recharge_balance)
        /// </summary>
        public string recharge_balance { get; set; }
        /// <summary>
        /// 赠送余额(gift_balance)
        /// </summary>
        public string gift_balance { get; set; }
        /// <summary>
        /// 兑换余额(e_change_balance)
        /// </summary>
        public string e_change_balance { get; set; }
        /// <summary>
        /// 账户余额(account_balance)
        /// </summary>
        public string account_balance { get; set; }
        /// <summary>
        /// 积分(integral)
        /// </summary>
        public string integral { get; set; }
        /// <summary>
        /// 是否退回会员（1：显示，其他：不显示，老会员传空，新会员账户余额大于0）
        /// </summary>
        public string pay_order { get; set; }
        /// <summary>
        /// 支付信息
        /// </summary>
        public List<PaysModel> pays { get; set; }
    }
}
