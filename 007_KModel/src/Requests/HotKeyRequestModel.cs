namespace K.Model.Requests
{
    /// <summary>
    /// Adds shortcut fields to token and operate. no is a count and Setting holds all shortcut data
    /// as one string.
    /// </summary>
    public class HotKeyRequestModel : BaseRequestModel
    {
        /// <summary>
        /// 快捷键列表数量
        /// </summary>
        public string no { get; set; }
        /// <summary>
        /// 快捷键所有的数据
        /// </summary>
        public string Setting { get; set; }
        /// <summary>
        /// category的名称
        /// </summary>
        public string name { get; set; }


    }
}
