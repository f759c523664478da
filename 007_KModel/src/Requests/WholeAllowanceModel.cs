namespace K.Model.Requests
{
    /// <summary>
    /// 整单配送费折让请求参数
    /// </summary>
    public class WholeAllowanceModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 操作类型：0：折让金额，1：直接金额
        /// </summary>
        public string operate { get; set; }
        /// <summary>
        /// 折让金额
        /// </summary>
        public string allowance { get; set; }
        /// <summary>
        /// 场景
        /// </summary>
        public string scene { get; set; }
    }
}
