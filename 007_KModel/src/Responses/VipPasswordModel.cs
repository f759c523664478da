namespace K.Model.Responses
{
    /// <summary>
    /// 修改或者充值密码显示界面model
    /// </summary>
    public class VipPasswordModel
    {
        /// <summary>
        /// token编码
        /// </summary>
        public string token { get; set; }

        /// <summary>
        /// 会员编号
        /// </summary>
        public string vip_no { get; set; }

        /// <summary>
        /// 原始密码
        /// </summary>
        public string old_password { get; set; }

        /// <summary>
        /// 新密码
        /// </summary>
        public string new_password { get; set; }

        /// <summary>
        /// 重复密码
        /// </summary>
        public string repeat_password { get; set; }

        /// <summary>
        /// Shopping-card flag as a string. The class carries two sets of password fields,
        /// *_password and *_pwd, which are separate properties.
        /// </summary>
        public string is_shopping_card { get; set; }

        /// <summary>
        /// 原始密码(旧)
        /// </summary>
        public string old_pwd { get; set; }

        /// <summary>
        /// 修改的密码
        /// </summary>
        public string new_pwd { get; set; }

        /// <summary>
        /// 确认密码
        /// </summary>
        public string repeat_pwd { get; set; }

        /// <summary>
        /// 员工号
        /// </summary>
        public string user_id { get; set; }
    }
}
