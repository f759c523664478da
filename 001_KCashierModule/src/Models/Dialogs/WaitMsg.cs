namespace K.CashierModule.Models.Dialogs
{
    /// <summary>
    /// 支付等待中推送的消息（JSON）
    /// </summary>
    public class WaitMsg
    {
        /// <summary>
        /// 标题
        /// </summary>
        public string title { get; set; }

        /// <summary>
        /// 内容
        /// </summary>
        public string content { get; set; }

        /// <summary>
        /// 错误信息
        /// </summary>
        public string err_msg { get; set; }
    }
}
