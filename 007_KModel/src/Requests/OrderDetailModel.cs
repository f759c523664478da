/*
 * Request for one order's detail by id, with a token.
 */
namespace K.Model.Requests
{
    public class OrderDetailModel
    {
        //token标识
        public string token { get; set; }

        //order_id
        public string id { get; set; }
    }
}
