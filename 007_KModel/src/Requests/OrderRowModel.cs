/*
 * Request carrying a token and an order row operation code.
 */
namespace K.Model.Requests
{
    public class OrderRowModel
    {
        //token标识
        public string token { get; set; }

        //操作标识
        public string operate { get; set; }
    }
}
