/*
 * One current refund payment row, giving the row index, the method code, the method name and the
 * amount.
 */
namespace K.Model.Responses
{
    public class RefundPayCurrPay
    {
        public string row { get; set; }
        public string pay_no { get; set; }
        public string pay_name { get; set; }
        public string pay_amt { get; set; }
    }
}
