namespace K.Model.Requests
{
    /// <summary>
    /// 会员查询请求参数
    /// </summary>
    public class VipModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 会员ID
        /// </summary>
        public string vip_id { get; set; }
    }
}
