/*
 * Request for one order's details by order id, with a token.
 */
namespace K.Model.Requests
{
    public class QueryOrderDetailModel
    {
        public string token { get; set; }
        public string order_id { get; set; }
    }
}
