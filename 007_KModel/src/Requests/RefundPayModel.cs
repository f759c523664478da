/*
 * Refund payment request shared by the refund scenes. It names the original order, the refund
 * order and a line, then the payment method, amount, card, coupon, points and currency details.
 * Unlike PayModel it carries both flow_no and org_flow_no, linking the refund receipt to the
 * original payment flow number.
 */
namespace K.Model.Requests
{
    /// <summary>
    /// Every field is a string, so scene codes such as "2" for a refund against an original order,
    /// and all amounts, travel as text.
    /// </summary>
    public class RefundPayModel
    {
        //token标识
        public string token { get; set; }

        //原单退货操作描述
        public string operate { get; set; }

        //0系统生成退货单  1.客户调出退货单
        public string is_custom { get; set; }

        //操作场景 0.未知 1.无原单退货 2.原单退货 3退卡销售  4优惠券退货
        public string scene { get; set; }

        //付款代码
        public string code { get; set; }

        //优惠卷代码
        public string card_ticket_number { get; set; }

        //付款金额
        public string amount { get; set; }

        //订单号
        public string order_id { get; set; }

        //行的标识
        public string line_id { get; set; }

        //退款单的order_id
        public string refund_order_id { get; set; }

        //卡号
        public string card_no { get; set; }

        //余额
        public string balance { get; set; }

        //发卡机构/商户编号
        public string issuer_merchant { get; set; }

        //退款小票号，提交给E+的一个唯一号，取原单的流水号
        public string flow_no { get; set; }

        //原单支付流水号
        public string org_flow_no { get; set; }

        //本次支付使用的积分
        public string current_integral { get; set; }

        //此次支付后的剩余积分
        public string total_integral { get; set; }

        //是否扫码
        public string is_scan { get; set; }

        //币种代码(人民币：001)
        public string currency_no { get; set; }

        //换算币种应找的金额
        public string cur_change_amt { get; set; }

        //找零金额，付款金额大于订单金额，返回找零的差价
        public string change_amt { get; set; }
    }
}
