/*
 * Request carrying a token and a goods code.
 */
namespace K.Model.Requests
{
    public class ItemOtherModel
    {
        //token标识
        public string token { get; set; }

        //goods_code
        public string code { get; set; }
    }
}
