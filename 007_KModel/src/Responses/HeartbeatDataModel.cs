namespace K.Model.Responses
{
    /// <summary>
    /// Every field is a string except Login_Rate, which is an int, so a non-numeric rate from the
    /// server fails deserialization instead of passing through as text.
    /// </summary>
    public class HeartbeatDataModel
    {
        /// <summary>
        /// 挂单提示开启状态 1：开启 0：关闭
        /// </summary>
        public string Notify_new { get; set; }
        /// <summary>
        /// 挂单提示次数
        /// </summary>
        public string Notify_count { get; set; }
        /// <summary>
        /// 挂单提示开启状态 1：开启 0：关闭
        /// </summary>
        public string Order_new { get; set; }
        /// <summary>
        /// 挂单提示次数
        /// </summary>
        public string Order_count { get; set; }
        /// <summary>
        /// 是否有新版本 1：开启 0：关闭
        /// </summary>
        public string Version_new { get; set; }
        /// <summary>
        /// 新版本下载路径
        /// </summary>
        public string Upgrade_file_path { get; set; }
        /// <summary>
        /// 1：在线 0：离线
        /// </summary>
        public string Online_status { get; set; }
        /// <summary>
        /// 会员在线支付状态： 1在线 0离线 
        /// </summary>
        public string Vip_Online_Status { get; set; }
        /// <summary>
        /// 加载状态百分比
        /// </summary>
        public int Login_Rate { get; set; }
        /// <summary>
        /// 加载状态详细消息
        /// </summary>
        public string Login_Msg { get; set; }
        /// <summary>
        /// 心跳时间
        /// </summary>
        public string Now { get; set; }

    }
}
