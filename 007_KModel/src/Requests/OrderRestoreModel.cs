/*
 * Request to restore the order with the given id.
 */
namespace K.Model.Requests
{
    public class OrderRestoreModel
    {
        //token标识
        public string token { get; set; }

        //order_id
        public string id { get; set; }
    }
}
