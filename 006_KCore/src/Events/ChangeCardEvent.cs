using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 改变卡的消息代理
    /// </summary>
    public class ChangeCardEvent : PubSubEvent
    {
    }

    /// <summary>
    /// 改变练习模式的消息代理
    /// </summary>
    public class ChangePracticeEvent : PubSubEvent
    {
    }
}
