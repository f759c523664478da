/*
 * Holds one line of the current return inside the original order detail. Besides the line fields
 * it carries order_id, and all values are strings.
 */
namespace K.Model.Responses
{
    /// <summary>
    /// 原单详情中本次退货的商品行
    /// </summary>
    public class ReturnDetailCurrDetails
    {
        public string order_id { get; set; }
        public string line_id { get; set; }
        public string item_id { get; set; }
        public string name { get; set; }
        public string org_qty { get; set; }
        public string org_price { get; set; }
        public string org_amt { get; set; }
        public string qty { get; set; }
        public string price { get; set; }
        public string amt { get; set; }
    }
}
