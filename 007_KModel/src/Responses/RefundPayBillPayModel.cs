/*
 * One payment line on a refund bill. It holds the method name and amount, the source and payment
 * order number, the balance, extra info, currency info and a dibs flag.
 */
namespace K.Model.Responses
{
    public class RefundPayBillPayModel
    {
        public string row { get; set; }
        public string pay_name { get; set; }
        public string pay_amt { get; set; }
        public string pay_name_ext { get; set; }
        public string pay_src { get; set; }
        public string pay_order { get; set; }
        public string pay_balance { get; set; }
        public string pay_ext_info { get; set; }
        public string is_dibs { get; set; }
        public string pay_currency_info { get; set; }
    }
}
