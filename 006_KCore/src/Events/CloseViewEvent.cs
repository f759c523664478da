using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 关闭窗口事件
    /// </summary>
    public class CloseViewEvent : PubSubEvent<string>
    {
    }
}
