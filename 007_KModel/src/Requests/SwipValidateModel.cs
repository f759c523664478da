namespace K.Model.Requests
{
    /// <summary>
    /// 刷脸会员
    /// </summary>
    public class SwipValidateModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public string scene { get; set; }
        /// <summary>
        /// 付款码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// vip号
        /// </summary>
        public string vip_no { get; set; }
    }
}
