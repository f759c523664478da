/*
 * Holds the list of product lines shown in one order's detail.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 订单详情返回值
    /// </summary>
    public class OrderDetailDataModel
    {
        public List<OrderDetailListModel> list { get; set; }
    }
}
