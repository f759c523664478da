/*
 * Request carrying a token and an order id for store info.
 */
namespace K.Model.Requests
{
    public class QueryStoreInfoModel
    {
        //token标识
        public string token { get; set; }

        //兑换或者赠送的订单号
        public string order_id { get; set; }
    }
}
