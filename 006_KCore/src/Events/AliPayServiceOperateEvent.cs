using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 支付宝设备服务操作
    /// </summary>
    public class AliPayServiceOperateEvent : PubSubEvent<AliPayOperateType>
    {

    }
}
