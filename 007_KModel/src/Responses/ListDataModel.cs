/*
 * Holds the list of held-order entries returned by one query.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 挂单取单返回值
    /// </summary>
    public class ListDataModel
    {
        public List<OrderListModel> List { get; set; }
    }
}
