namespace K.Model.Responses
{
    /// <summary>
    /// 外卖提示
    /// </summary>
    public class TakeModel
    {
        /// <summary>
        /// 新订单通知打印内容
        /// </summary>
        public string prints { get; set; }
        /// <summary>
        /// 新订单通知语音播报
        /// </summary>
        public string voices { get; set; }
        /// <summary>
        /// 订单列表是否刷新当前页
        /// </summary>
        public string refresh { get; set; }
        /// <summary>
        /// 未处理订单数量
        /// </summary>
        public string untreated_count { get; set; }

        /// <summary>
        /// 待自配送数量
        /// </summary>
        public string wait_self_shipping_count { get; set; }

    }
}
