namespace K.Model.Responses
{
    /// <summary>
    /// 升级相关Model
    /// </summary>
    public class UpgradeData
    {
        /// <summary>
        /// 升级包文件
        /// </summary>
        public string upgrade_file { get; set; }

        /// <summary>
        /// 升级包下载地址
        /// </summary>
        public string download_url { get; set; }

        /// <summary>
        /// 发布版本
        /// </summary>
        public string release_version { get; set; }
    }
}
