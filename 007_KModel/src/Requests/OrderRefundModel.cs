/*
 * Refund request for an order: id names the order and data holds a list of rows, each giving row,
 * quantity and amount as strings.
 */
using System.Collections.Generic;

namespace K.Model.Requests
{
    public class OrderRefundDataModel
    {
        public List<OrderRefundListModel> list { get; set; }
    }
    public class OrderRefundListModel
    {
        public string row { get; set; }
        public string qty { get; set; }
        public string amount { get; set; }
    }
    public class OrderRefundModel
    {
        public string token { get; set; }
        public string id { get; set; }
        public OrderRefundDataModel data { get; set; }
    }
}
