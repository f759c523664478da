/*
 * One item line of an original order's detail. It pairs the original quantity, price and amount
 * with the quantity entered now, plus an is_match flag, and holds all of them as strings.
 */
namespace K.Model.Responses
{
    public class RefundOrderDetaillInfoDetailsModel
    {
        public string order_id { get; set; }
        /// <summary>
        /// 行号
        /// </summary>
        public string line_id { get; set; }
        /// <summary>
        /// 	商品编码
        /// </summary>
        public string item_id { get; set; }
        public string name { get; set; }
        public string org_qty { get; set; }
        public string org_price { get; set; }
        public string org_amt { get; set; }
        public string qty { get; set; }
        public string is_match { get; set; }
    }
}
