namespace K.Model.Requests
{
    /// <summary>
    /// 会员免密请求参数
    /// </summary>
    public class VipPayPwdModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 卡号（根据声音（scene=1）返回卡号，实物卡（scene=2）时此字段传卡号）
        /// </summary>
        public string vip_no { get; set; }
        /// <summary>
        /// 动态码（scene=1时）
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 类型（1：声音 2：实物卡）
        /// </summary>
        public string scene { get; set; }
    }
}
