namespace K.Model.Responses
{
    /// <summary>
    /// Hang order reply. auth_name is only returned when a supervisor authorised it.
    /// </summary>
    public class HangDataModel
    {
        /// <summary>
        /// 挂单ID
        /// </summary>
        public string Hang_Id { get; set; }

        /// <summary>
        /// 授权码，主管授权则返回
        /// </summary>
        public string auth_name { get; set; }

        /// <summary>
        /// 授权状态
        /// </summary>
        public string auth_type { get; set; }
    }
}
