/*
 * Request carrying a token and a discount rate held as text.
 */
namespace K.Model.Requests
{
    public class DiscountModel
    {
        //token标识
        public string token { get; set; }

        //折扣率
        public string discount { get; set; }
    }
}
