/*
 * One row in the reprint order list, giving the order id, sale time, summed amount and member
 * phone.
 */
namespace K.Model.Responses
{
    public class ReprintOrdersModel
    {
        public string line_id { get; set; }
        public string order_id { get; set; }
        public string sale_time { get; set; }
        public string sum_amt { get; set; }
        public string vip_phone { get; set; }
    }
}
