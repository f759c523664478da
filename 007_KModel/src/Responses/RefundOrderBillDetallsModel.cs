/*
 * Holds one line of the original order shown on the return page. Every field, is_select included,
 * is kept as text and must be parsed before it is used as a number or flag.
 */
namespace K.Model.Responses
{
    /// <summary>
    /// 退单页原单商品行
    /// </summary>
    public class RefundOrderBillDetallsModel
    {
        public string line_id { get; set; }
        public string item_id { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public string unit { get; set; }
        public string spec { get; set; }
        public string org_qty { get; set; }
        public string org_price { get; set; }
        public string org_amt { get; set; }
        public string qty { get; set; }
        public string price { get; set; }
        public string amt { get; set; }
        public string is_select { get; set; }
    }
}
