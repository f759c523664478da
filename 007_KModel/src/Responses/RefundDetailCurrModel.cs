/*
 * Holds the detail of the return line currently chosen, as plain data. All members are strings,
 * including qty_flag, is_item_gift and is_default_max_qty, so nothing here limits their values or
 * parses numbers.
 */
namespace K.Model.Responses
{
    /// <summary>
    /// 当前选中退货商品的详情（order_curr_detail）
    /// </summary>
    public class RefundDetailCurrModel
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
        public string reason { get; set; }
        public string qty_flag { get; set; }
        public string is_item_gift { get; set; }
        public string is_default_max_qty { get; set; }
    }
}
