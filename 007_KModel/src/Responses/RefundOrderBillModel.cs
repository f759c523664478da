/*
 * Describes an original sales bill shown for a refund: who sold it and on which till, its times
 * and total quantity, its reduced, waiting and paid amounts, and two child lists for item details
 * and payments. Every scalar value here, amounts and quantities included, is a string, so callers
 * must parse these values before doing arithmetic with them.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class RefundOrderBillModel
    {
        public string order_id { get; set; }
        public string oper_no { get; set; }
        public string oper_name { get; set; }
        public string company_name { get; set; }
        public string pay_remote_order { get; set; }
        public string mac_no { get; set; }
        public string create_time { get; set; }
        public string sale_time { get; set; }
        public string total_qty { get; set; }
        public string reduce_cash_amt { get; set; }
        public string wait_amt { get; set; }
        public string paid_amt { get; set; }
        /// <summary>
        /// 退单页原单详情里面退单字段is=_select=1的记录下表
        /// </summary>
        public string first_match_index { get; set; }
        /// <summary>
        /// details退货详情
        /// </summary>
        public List<RefundOrderBillDetallsModel> details { get; set; }
        /// <summary>
        /// 支付方式列表
        /// </summary>
        public List<RefundOrderBillPaysModel> pays { get; set; }
    }
}
