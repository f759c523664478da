using J.Core.Events;
using K.Core.Definition;
using System.Collections.Generic;

namespace K.Core.Events
{
    /// <summary>
    /// 高亮界面上的快捷键，事件对象本身带着要高亮的键
    /// </summary>
    public class AppViewHighLightQuickKeyEvent : PubSubEvent<AppViewHighLightQuickKeyEvent>
    {
        public AppViewHighLightQuickKeyEvent()
        {
        }

        public AppViewHighLightQuickKeyEvent(List<string> keys)
        {
            Keys = keys;
        }

        /// <summary>
        /// 要高亮的键，为空表示取消高亮
        /// </summary>
        public List<string> Keys { get; set; } = new List<string>();
    }

    /// <summary>
    /// 播放语音，参数为语音名
    /// </summary>
    public class PlayVoiceEvent : PubSubEvent<string>
    {
    }

    /// <summary>
    /// 刷新顶部合计信息
    /// </summary>
    public class RefreshTopTotalInfoEvent : PubSubEvent<TotalInfoModel>
    {
    }

    /// <summary>
    /// 顶部合计信息
    /// </summary>
    public class TotalInfoModel
    {
        /// <summary>
        /// 总数量
        /// </summary>
        public string total_qty { get; set; }
        /// <summary>
        /// 应付金额
        /// </summary>
        public string payable_amamnt { get; set; }
        /// <summary>
        /// 优惠金额
        /// </summary>
        public string discount_amount { get; set; }
        /// <summary>
        /// 找零金额
        /// </summary>
        public string exchange_amount { get; set; }
    }

    /// <summary>
    /// 购物车商品数量改变
    /// </summary>
    public class CartCountChangedEventEvent : PubSubEvent<int>
    {
    }

    /// <summary>
    /// 以按键命令的方式发起操作
    /// </summary>
    public class CommandPubSubEvent : PubSubEvent<KeyItem>
    {
    }
}
