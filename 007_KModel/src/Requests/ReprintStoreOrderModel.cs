/*
 * Request to reprint a store order by order id, with a token.
 */
namespace K.Model.Requests
{
    public class reprintStoreOrderModel
    {
        //token标识
        public string token { get; set; }

        //兑换/赠送订单号
        public string order_id { get; set; }
    }
}
