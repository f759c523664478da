/*
 * One row in a list of refundable orders, giving the order id, its create and sale times, the
 * summed amount, the member card and phone, and its return status.
 */
namespace K.Model.Responses
{
    public class RefundListOrderModel
    {
        public string line_id { get; set; }
        public string row { get; set; }
        public string order_id { get; set; }
        public string create_time { get; set; }
        public string sale_time { get; set; }
        public string sum_amt { get; set; }
        public string vip_no { get; set; }
        public string vip_phone { get; set; }
        public string return_status { get; set; }
    }
}
