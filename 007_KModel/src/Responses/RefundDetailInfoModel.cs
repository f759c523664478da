/*
 * Carries one order's refund detail: its id, return status and totals, two line lists (details and
 * curr_details), and the selected line's index and line id, both held as strings.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class RefundDetailInfoModel
    {
        public string order_id { get; set; }
        public string return_status { get; set; }
        public string return_total_amt { get; set; }

        //详情表中字段is_select=1的记录下标
        public string first_match_index { get; set; }

        // 详情表中字段is_select=1的记录，取商品（line_id）
        public string first_match_line_id { get; set; }
        public string total_amt { get; set; }
        public string total_qty { get; set; }
        public List<RefundDetailsModel> details { get; set; }
        public List<RefundCurrDetailsModel> curr_details { get; set; }
    }
}
