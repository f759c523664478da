namespace K.Model.Requests
{
    /// <summary>
    /// 会员开卡请求参数
    /// </summary>
    public class VipOpenCardModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 会员卡号（异形卡）
        /// </summary>
        public string vip_no { get; set; }
        /// <summary>
        /// 会员卡密码
        /// </summary>
        public string password { get; set; }
        /// <summary>
        /// 重复会员卡密码
        /// </summary>
        public string confirm_password { get; set; }
        /// <summary>
        /// 手机号码
        /// </summary>
        public string mobile { get; set; }
        /// <summary>
        /// 会员名称
        /// </summary>
        public string vip_name { get; set; }
        /// <summary>
        /// 会员分类
        /// </summary>
        public string category_no { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string card_number { get; set; }
        /// <summary>
        /// 生日
        /// </summary>
        public string birthday { get; set; }
        /// <summary>
        /// 性别
        /// </summary>
        public string sex { get; set; }
    }
}
