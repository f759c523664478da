using J.Core.Events;
using System.Collections.Generic;

namespace K.Core.Events
{
    /// <summary>
    /// 发起AI识别 消息代理
    /// </summary>
    public class AiResultEvent : PubSubEvent<AiResultData>
    {
    }

    /// <summary>
    /// 发起AI识别编辑 消息代理
    /// </summary>
    public class AiEditEvent : PubSubEvent
    {

    }

    public class AiResultData
    {
        public AiResultData()
        {
            // Items starts as an empty list, never null, unless it is reassigned.
            Items = new List<string>();
        }
        /// <summary>
        /// AI返回的信息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// AI返回的Code
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// Settable, so a caller can still assign null.
        /// </summary>
        public List<string> Items { get; set; }
        /// <summary>
        /// 实时称重数据
        /// </summary>
        public decimal Weight { get; set; }
    }


    /// <summary>
    /// 电子秤重量稳定后走ai称重
    /// </summary>
    public class AiWeightStableEvent : PubSubEvent<AiWeightStableData>
    {
    }

    public class AiWeightStableData
    {
        public AiWeightStableData(decimal weight)
        {
            Weight = weight;
        }

        /// <summary>
        /// 电子秤上稳定的数据
        /// </summary>
        public decimal Weight { get; set; }
    }
}
