/*
 * Request to print the order with the given id.
 */
namespace K.Model.Requests
{
    public class OrderPrintModel
    {
        //token标识
        public string token { get; set; }

        //order_id
        public string id { get; set; }
    }
}
