/*
 * Groups an order's return detail: its status and totals, the item lines from the original order,
 * and the current return lines typed as ReturnDetailCurrDetails.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class RefundOrderDetaillInfoModel
    {
        public string order_id { get; set; }
        public string return_status { get; set; }
        public string return_total_amt { get; set; }
        public List<RefundOrderDetaillInfoDetailsModel> details { get; set; }
        public List<ReturnDetailCurrDetails> curr_details { get; set; }
        public string total_amt { get; set; }
    }
}
