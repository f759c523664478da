namespace K.Model.Requests
{
    /// <summary>
    /// 会员修改积分请求参数
    /// </summary>
    public class VipChangeIntegralModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 会员号
        /// </summary>
        public string vip_no { get; set; }
        /// <summary>
        /// 操作员ID
        /// </summary>
        public string user_id { get; set; }
        /// <summary>
        /// 操作类型：0：增加，1：减少
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 积分
        /// </summary>
        public string integral { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string memo { get; set; }
    }
}
