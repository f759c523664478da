namespace K.Model.Responses
{
    /// <summary>
    /// Cash drawer reply. auth_name is only returned when a supervisor authorised the open.
    /// </summary>
    public class CashboxDataModel
    {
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
