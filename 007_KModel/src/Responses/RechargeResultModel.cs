namespace K.Model.Responses
{
    /// <summary>
    /// vip_recharge_link
    /// </summary>
    public class RechargeResultModel
    {
        /// <summary>
        /// 提示框标题
        /// </summary>
        public string title { get; set; }
        /// <summary>
        /// 提示框内容
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// 确认按钮文字
        /// </summary>
        public string ok { get; set; }
        /// <summary>
        /// 取消按钮文字
        /// </summary>
        public string cancel_text { get; set; }
        /// <summary>
        /// 是否显示提示框，1立即显示created_trade_return_link返回结果，其他则不显示
        /// </summary>
        public string Default { get; set; }
    }
}
