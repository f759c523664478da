/*
 * Summarises the refund payment for one order: the amount still waiting and the amount already
 * paid, the payment lines, the refunded items and the member's summary.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class RefundPayBillModel
    {
        public string order_id { get; set; }
        public string wait_amt { get; set; }
        public string paid_amt { get; set; }
        public List<RefundPayBillPayModel> pays { get; set; }

        /// <summary>
        /// 退款的商品信息，item
        /// </summary>
        public List<RefundPayBillDetailModel> details { get; set; }
        public RefundPayBillVipModel vip { get; set; }
    }
}
