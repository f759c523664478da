namespace K.Core.Models
{
    /// <summary>
    /// 错误日志文件
    /// </summary>
    public class ErrorFileLogModel
    {
        /// <summary>
        /// 相对程序目录的日志文件路径
        /// </summary>
        public string LogPath { get; set; } = @"Logs\nlog.txt";
    }

    /// <summary>
    /// 当前会员信息
    /// </summary>
    public class VipInfoModel
    {
        public VipInfoData data { get; set; }
    }

    public class VipInfoData
    {
        /// <summary>
        /// 会员 ID
        /// </summary>
        public string Id { get; set; }
        /// <summary>
        /// 会员码（支付码）
        /// </summary>
        public string barcode { get; set; }
        /// <summary>
        /// 会员昵称
        /// </summary>
        public string User_NickName { get; set; }
    }
}
