/*
 * Describes one row of the order query list, with every field, including amounts, dates and flags,
 * held as a string.
 */
namespace K.Model.Responses
{
    /// <summary>
    /// 查询订单列表项
    /// </summary>
    public class QueryListModel
    {
        public string order_type { get; set; }
        public string recharge_type { get; set; }
        public string order_type_name { get; set; }
        public string trans_flag { get; set; }
        public string order_amt { get; set; }
        public string oper_date { get; set; }
        /// <summary>
        /// 会员编号
        /// </summary>
        public string vip_no { get; set; }
        public string vip_show_info { get; set; }
        /// <summary>
        /// can_refund and can_vip_deduct are plain strings, so callers compare them as text rather
        /// than as booleans.
        /// </summary>
        public string can_refund { get; set; }
        public string can_vip_deduct { get; set; }
        /// <summary>
        /// 行号
        /// </summary>
        public string line_id { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        public string order_id { get; set; }
        /// <summary>
        /// is_light and print_invoice_msg have no default value, so they stay null when nothing
        /// sets them.
        /// </summary>
        public string is_light { get; set; }
        public string print_invoice_msg { get; set; }
    }
}
