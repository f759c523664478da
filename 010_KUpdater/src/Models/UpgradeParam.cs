/*
 * Holds the three upgrade arguments: the package path, the previous version and the main program
 * name. The parameterless constructor fills each of them with a fixed default.
 */
namespace K.Updater.Models
{
    /// <summary>
    /// 升级参数：收银端启动升级程序时依次传入升级包路径、当前版本号、主程序文件名
    /// </summary>
    public class UpgradeParam
    {
        /// <summary>
        /// 默认升级包（程序目录下）
        /// </summary>
        public const string DefaultUpgradeFileName = "upgrade.zip";

        /// <summary>
        /// 默认版本号（未知）
        /// </summary>
        public const string DefaultUpgradeVersion = "";

        /// <summary>
        /// 默认主程序
        /// </summary>
        public const string DefaultMainFileName = "K.WindowShell.exe";

        /// <summary>
        /// 未传参数时全部使用默认值
        /// </summary>
        public UpgradeParam()
            : this(DefaultUpgradeFileName, DefaultUpgradeVersion, DefaultMainFileName)
        {
        }

        /// <summary>
        /// Values are stored as given, with no check. For example, an empty mainFileName stays
        /// empty instead of falling back to the default.
        /// </summary>
        public UpgradeParam(string upgradeFileName, string upgradeVersion, string mainFileName)
        {
            UpgradeFileName = upgradeFileName;
            UpgradeVersion = upgradeVersion;
            MainFileName = mainFileName;
        }

        /// <summary>
        /// 升级包路径，相对路径以程序目录为准
        /// </summary>
        public string UpgradeFileName { get; set; }

        /// <summary>
        /// 升级前主程序的版本号
        /// </summary>
        public string UpgradeVersion { get; set; }

        /// <summary>
        /// 升级完成后重新启动的主程序文件名
        /// </summary>
        public string MainFileName { get; set; }
    }
}
