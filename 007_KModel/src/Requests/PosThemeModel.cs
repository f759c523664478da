namespace K.Model.Requests  
{
    /// <summary>
    /// Theme change; req_data carries the payload as a single string.
    /// </summary>
    public class PosThemeModel
    {
        /// <summary>
        /// 操作码
        /// </summary>
        public string operate { get; set; }

        /// <summary>
        /// token
        /// </summary>
        public string token { get; set; }

        /// <summary>
        /// 请求数据
        /// </summary>
        public string req_data { get; set; }

    }
}
