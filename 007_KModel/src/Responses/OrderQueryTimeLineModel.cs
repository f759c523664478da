/*
 * Holds the list of time line entries returned for an order query.
 */
using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 时间轴返回值
    /// </summary>
    public class OrderQueryTimeLineModel
    {
        public List<TimeLineModel> list { get; set; }
    }
}
