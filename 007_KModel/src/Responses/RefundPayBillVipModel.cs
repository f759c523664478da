/*
 * Member summary on a refund bill: name, amount and integral, all held as strings.
 */
namespace K.Model.Responses
{
    public class RefundPayBillVipModel
    {
        public string name { get; set; }
        public string amt { get; set; }
        public string integral { get; set; }
    }
}
