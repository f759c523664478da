namespace K.Model.Requests
{
    /// <summary>
    /// 银联终端异常上报请求参数
    /// </summary>
    public class PosExceptionModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 终端返回的异常码（如 E10010 银联银码POS断链）
        /// </summary>
        public string origin_code { get; set; }
    }
}
