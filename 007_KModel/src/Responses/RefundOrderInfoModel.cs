/*
 * A list of refundable orders together with total_count, which is held as a string.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    public class RefundOrderInfoModel
    {
        public string total_count { get; set; }
        public List<RefundListOrderModel> orders { get; set; }
    }
}
