/*
 * Pairs an original order id with its return order id, along with the original paid amount and an
 * is_pay flag.
 */
namespace K.Model.Responses
{
    public class RefundPayPayWayInfoModel
    {
        public string org_pay_amt { get; set; }
        public string is_pay { get; set; }
        public string order_id { get; set; }
        public string return_order_id { get; set; }
    }
}
