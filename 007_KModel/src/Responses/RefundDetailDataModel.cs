/*
 * Holds a refund-detail reply: the original order's detail info, the current return detail, the
 * list of selectable return reasons, and prompt text in title, message and ok.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class RefundDetailDataModel
    {
        public RefundDetailInfoModel order_detail_info { get; set; }
        public RefundDetailCurrModel order_curr_detail { get; set; }
        public List<RefundDetailReasonsModel> reasons { get; set; }
        public string  first_match_index{ get; set; }
        public string message { get; set; }
        public string ok { get; set; }
        public string title { get; set; }
    }
}
