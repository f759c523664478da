/*
 * Price tag setting request: operation code, token and raw request data.
 */
namespace K.Model.Requests
{
    public class SetPriceTagModel
    {
        public string operate { get; set; }
        public string token { get; set; }
        public string req_data { get; set; }
    }
}
