namespace K.Model.Responses
{
    /// <summary>
    /// Server prompt dialog. Default names the preset action: cancel, continue or confirm.
    /// </summary>
    public class CommonMsgModel
    {
        /// <summary>
        /// 消息
        /// </summary>
        public string Message { get; set; }

        /// <summary>
        /// 确认按钮文本
        /// </summary>
        public string Ok { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 取消按钮文本
        /// </summary>
        public string Cancel_Text { get; set; }

        /// <summary>
        /// 默认处理,cancel-取消，continue-继续，confirm-确认
        /// </summary>
        public string Default { get; set; }
    }

    /// <summary>
    /// Prompt that also carries a list of strings holding questions and answers.
    /// </summary>
    public class ExchangeMsgModel : CommonMsgModel
    {
        /// <summary>
        /// 元素列表（含题目及答案)
        /// </summary>
        public System.Collections.Generic.List<string> Items { get; set; }
    }
}
