/*
 * Carries a token plus an amount and its description, the amount as text.
 */
namespace K.Model.Requests
{
    public class CashNewModel
    {
        //token标识
        public string token { get; set; }
        //金额描述
        public string describe { get; set; }
        //金额
        public string amount { get; set; }
    }
}
