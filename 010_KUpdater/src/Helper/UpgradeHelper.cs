using ICSharpCode.SharpZipLib.Zip;
using K.Updater.Models;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;

namespace K.Updater.Helper
{
    /// <summary>
    /// 把升级包（zip）解压覆盖到程序目录，再启动主程序；不依赖 WPF
    /// </summary>
    public class UpgradeHelper
    {
        private readonly UpgradeParam param;

        /// <param name="param">升级参数</param>
        /// <param name="appDir">程序目录</param>
        public UpgradeHelper(UpgradeParam param, string appDir)
        {
            this.param = param;
            AppDir = appDir;
            SelfPath = Assembly.GetEntryAssembly()?.Location;
        }

        /// <summary>
        /// 进度通知：百分比、当前文件
        /// </summary>
        public Action<int, string> OnProgress { get; set; }

        /// <summary>
        /// 程序目录
        /// </summary>
        public string AppDir { get; }

        /// <summary>
        /// 升级程序自身，运行中不能覆盖，解压时跳过（它已加载的程序集同样跳过）
        /// </summary>
        public string SelfPath { get; set; }

        /// <summary>
        /// 升级包完整路径（收银端传来的是相对程序目录的路径）
        /// </summary>
        public string PackagePath => Path.Combine(AppDir, param.UpgradeFileName);

        /// <summary>
        /// 主程序完整路径
        /// </summary>
        public string MainFilePath => Path.Combine(AppDir, param.MainFileName);

        /// <summary>
        /// 等待主程序进程退出
        /// </summary>
        /// <param name="timeout">最长等待毫秒数</param>
        /// <returns>是否都已退出</returns>
        public bool WaitMainExit(int timeout)
        {
            var exited = true;
            foreach (var process in Process.GetProcessesByName(Path.GetFileNameWithoutExtension(param.MainFileName)))
            {
                exited &= process.WaitForExit(timeout);
            }
            return exited;
        }

        /// <summary>
        /// 解压升级包覆盖到程序目录，包里没有的文件与已安装的主程序配置保持不变
        /// </summary>
        /// <returns>写入的文件数</returns>
        public int Apply()
        {
            if (!File.Exists(PackagePath))
            {
                throw new FileNotFoundException("升级包不存在", PackagePath);
            }
            var written = 0;
            using (var zip = new ZipFile(PackagePath))
            {
                var total = (int)zip.Count;
                var index = 0;
                // 升级程序已加载的程序集（如解压库）运行中同样不能覆盖
                var loaded = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).Select(a => a.Location).ToList();
                foreach (ZipEntry entry in zip)
                {
                    index++;
                    if (entry.IsFile)
                    {
                        var target = Path.GetFullPath(Path.Combine(AppDir, entry.Name));
                        if (string.Equals(target, SelfPath, StringComparison.OrdinalIgnoreCase) || loaded.Contains(target, StringComparer.OrdinalIgnoreCase))
                        {
                            Share.WriteLog("UpgradeHelper", "跳过升级程序自身或其已加载的程序集: " + entry.Name);
                        }
                        else if (string.Equals(target, Path.GetFullPath(MainFilePath + ".config"), StringComparison.OrdinalIgnoreCase) && File.Exists(target))
                        {
                            // 主程序配置即程序的设置（机号、主题等），保留已安装的
                            Share.WriteLog("UpgradeHelper", "保留已安装的主程序配置: " + entry.Name);
                        }
                        else
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(target));
                            using (var input = zip.GetInputStream(entry))
                            using (var output = File.Create(target))
                            {
                                input.CopyTo(output);
                            }
                            written++;
                        }
                    }
                    OnProgress?.Invoke(index * 100 / total, entry.Name);
                }
            }
            return written;
        }

        /// <summary>
        /// 重新启动主程序
        /// </summary>
        public void StartMain()
        {
            Process.Start(new ProcessStartInfo(MainFilePath) { WorkingDirectory = AppDir });
        }
    }
}
