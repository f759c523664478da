using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 添加商品的消息代理
    /// </summary>
    public class AddItemEvent : PubSubEvent<object>
    {
    }
}
