using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 修改主题的消息代理
    /// </summary>
    public class ChangeThemeEvent : PubSubEvent<string>
    {
    }
}
