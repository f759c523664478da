/*
 * Holds one goods line of a refund bill as plain string data. Quantity, price and amount need
 * parsing before any calculation.
 */
namespace K.Model.Responses
{
    /// <summary>
    /// 退款单的商品行
    /// </summary>
    public class RefundPayBillDetailModel
    {
        public string line_id { get; set; }
        public string item_id { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public string unit { get; set; }
        public string qty { get; set; }
        public string price { get; set; }
        public string amt { get; set; }
    }
}
