/*
 * Request for info on an exchange or gift order by order id.
 */
namespace K.Model.Requests
{
    public class QueryExChangeOrderInfoModel
    {
        //token标识
        public string token { get; set; }

        //兑换或者赠送的订单号
        public string order_id { get; set; }
    }
}
