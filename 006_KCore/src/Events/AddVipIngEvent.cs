using J.Core.Events;

namespace K.Core.Events
{
    /// <summary>
    /// 添加会员卡，订单支付时禁止扫码
    /// </summary>
    public class AddVipIngEvent : PubSubEvent<bool>
    {
    }
}
