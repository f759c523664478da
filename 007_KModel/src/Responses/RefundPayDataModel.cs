/*
 * Carries what a refund payment step returns: the order and its amounts, member data, refunded
 * items and payment lines, and the payment ways on offer. It also holds branch, till and operator
 * details and several print payloads. Amounts stay as strings. The print fields are typed object,
 * so any JSON shape can be held and passed on without a fixed class.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class RefundPayDataModel
    {
        /// <summary>
        /// 是否直接默认的方式退货
        /// </summary>
        public string is_refund_default_pay { get; set; }

        public string order_id { get; set; }
        /// <summary>
        /// 总和（积分除外）
        /// </summary>
        public string wait_amt { get; set; }
        public string paid_amt { get; set; }
        public string dibs_amt { get; set; }
        /// <summary>
        /// Member data is typed PayRechargeVipModel here, not the RefundPayBillVipModel that
        /// RefundPayBillModel uses.
        /// </summary>
        public PayRechargeVipModel vip { get; set; }
        /// <summary>
        /// Refunded item lines share the RefundPayBillDetailModel type with
        /// RefundPayBillModel.details, so both refund views use one line shape.
        /// </summary>
        public List<RefundPayBillDetailModel> item { get; set; }
        /// <summary>
        /// Payment lines reuse RefundPayBillPayModel, the same type that RefundPayBillModel.pays
        /// holds.
        /// </summary>
        public List<RefundPayBillPayModel> list { get; set; }
        public string brh_no { get; set; }
        public string brh_name { get; set; }
        public string company_name { get; set; }
        public string mac_no { get; set; }
        public string oper_no { get; set; }
        public string oper_name { get; set; }
        public string sale_time { get; set; }
        public string scene { get; set; }
        public string finished { get; set; }
        public string total_qty { get; set; }
        /// <summary>
        /// Each PayWayModel can carry child_pay entries of the same type, so the payment ways form
        /// a tree rather than a flat list, and code that reads them must walk nested levels.
        /// </summary>
        public List<PayWayModel> pay_ways { get; set; }
        /// <summary>
        /// Links the chosen payment to the original order and to its return order.
        /// </summary>
        public RefundPayPayWayInfoModel pay_way_info { get; set; }
        public string curr_amt { get; set; }
        /// <summary>
        /// 是否现金付款 1：钱箱 0：不开钱箱
        /// </summary>
        public string open_cash_box { get; set; }
        public string vip_no { get; set; }
        public string sum_point { get; set; }
        public string current_integral { get; set; }
        public BillSettingModel Bill_setting { get; set; }
        public string is_wrap { get; set; }
        /// <summary>
        /// 支付信息
        /// </summary>
        public string amount { get; set; }
        public string title { get; set; }
        /// <summary>
        /// 退款支付商户单号
        /// </summary>
        public string pay_remote_order { get; set; }

        /// <summary>
        /// 退款状态下退款小票
        /// Json类型，参照接口./v4/prints/trade_prints,或者接口/v4/prints/trade_get_prints_link 示例
        /// </summary>
        public object prints { get; set; }

        public string line_id { get; set; }

        /// <summary>
        /// POS提醒“凭小票退银联闪付款，需门店签字”打印文本。Json类型，参考接口./v4/prints/trade_prints示例
        /// </summary>
        public object union_pay_print { get; set; }
        /// <summary>
        /// POS凭小票退款业务打印文本，文本打印信息需要兼容23，24寸POS机。Json类型，参考接口./v4/prints/trade_prints示例
        /// </summary>
        public object business_print { get; set; }
        
        /// <summary>
        /// ERP交易流水号 传到后台方便跟踪
        /// </summary>
        public string flow_no { get; set; }
        
        /// <summary>
        /// 退款找零金额（冗余字段，方便生成找零截图也可以使用）
        /// </summary>
        public string change_amt { get; set; }
        
        /// <summary>
        /// 货币代码
        /// </summary>
        public string default_currency_no { get; set; }

        /// <summary>
        /// 退款找零的多币值
        /// </summary>
        public List<CurrencyInfo> change_list { get; set; }
    }
}
