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
    }
}
