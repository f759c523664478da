using System;
using System.IO;
using System.Linq;

namespace K.Controls.Tools
{
    /// <summary>
    /// 升级程序的拷贝与查找：从升级目录把升级程序（*Updater*.exe 及其配置）拷到程序目录
    /// </summary>
    public class UpgradeTool
    {
        /// <summary>
        /// 升级文件（或其所在目录）
        /// </summary>
        private readonly string upgradeFile;

        /// <summary>
        /// 版本号
        /// </summary>
        private readonly string version;

        /// <summary>
        /// 升级程序的文件名匹配
        /// </summary>
        private const string UpdaterPattern = "*Updater*";

        public UpgradeTool() : this(null, "")
        {
        }

        public UpgradeTool(string upgradeFile, string version)
        {
            this.upgradeFile = upgradeFile;
            this.version = version;
        }

        /// <summary>
        /// 消息（写日志）
        /// </summary>
        public Action<string> OnSendMessage { get; set; }

        /// <summary>
        /// 程序目录
        /// </summary>
        private static string AppDir => AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// 升级目录：传入目录即用，传入文件取其目录，未传入用程序目录
        /// </summary>
        private string UpgradeDir
        {
            get
            {
                if (string.IsNullOrEmpty(upgradeFile))
                {
                    return AppDir;
                }
                if (Directory.Exists(upgradeFile))
                {
                    return upgradeFile;
                }
                return Path.GetDirectoryName(upgradeFile);
            }
        }

        /// <summary>
        /// 拷贝升级程序到程序目录
        /// </summary>
        /// <returns>是否成功</returns>
        public bool CopyUpgradeFile()
        {
            try
            {
                var dir = UpgradeDir;
                if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
                {
                    OnSendMessage?.Invoke("升级目录不存在:" + dir);
                    return false;
                }
                var files = Directory.GetFiles(dir, UpdaterPattern);
                if (files.Length == 0)
                {
                    OnSendMessage?.Invoke("升级目录中没有升级程序:" + dir);
                    return false;
                }
                foreach (var file in files)
                {
                    var target = Path.Combine(AppDir, Path.GetFileName(file));
                    if (string.Equals(Path.GetFullPath(file), Path.GetFullPath(target), StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }
                    File.Copy(file, target, true);
                    OnSendMessage?.Invoke("拷贝升级文件:" + file);
                }
                return true;
            }
            catch (Exception ex)
            {
                OnSendMessage?.Invoke("拷贝升级文件失败:" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 查找升级目录与程序目录中最新的升级程序（调用方在程序目录里启动它；升级包旁没有时用程序自带的）
        /// </summary>
        /// <returns>文件名，没有时为空串</returns>
        public string FindNewestUpdateExe()
        {
            try
            {
                var newest = new[] { UpgradeDir, AppDir }.Where(d => !string.IsNullOrEmpty(d) && Directory.Exists(d))
                    .SelectMany(d => new DirectoryInfo(d).GetFiles(UpdaterPattern + ".exe"))
                    .OrderByDescending(x => x.LastWriteTime)
                    .FirstOrDefault();
                OnSendMessage?.Invoke("最新升级程序:" + newest?.Name + " " + version);
                return newest?.Name ?? string.Empty;
            }
            catch (Exception ex)
            {
                OnSendMessage?.Invoke("查找升级程序失败:" + ex.Message);
                return string.Empty;
            }
        }
    }
}
