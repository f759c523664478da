using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 通用的消息代理
    /// </summary>
    public class CommonEvent:PubSubEvent<string>
    {
    }
}
