/*
 * One payment line of an original bill, giving the method code, the method name and the amount
 * paid.
 */
namespace K.Model.Responses
{
    public class RefundOrderBillPaysModel
    {
        public string order_id { get; set; }
        public string line_id { get; set; }
        public string pay_no { get; set; }
        public string pay_name { get; set; }
        public string pay_amt { get; set; }
    }
}
