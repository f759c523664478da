namespace K.Model.Responses
{
    /// <summary>
    /// Pad返回信息
    /// </summary>
    public class UserPowerModel
    {
        /// <summary>
        /// 操作
        /// </summary>
        public string operate { get; set; }

        /// <summary>
        /// 权限码
        /// </summary>
        public string auth_name { get; set; }
        /// <summary>
        /// 权限类型
        /// </summary>
        public string auth_type { get; set; }
    }
}
