/*
 * Runs the upgrade off the UI thread once the window loads. It waits for the main program to exit,
 * applies the package through UpgradeHelper, then starts the main program and closes itself.
 * Progress and messages reach the window only through Dispatcher.BeginInvoke, because the work
 * runs on a background task.
 */
using K.Updater.Helper;
using K.Updater.Models;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace K.Updater
{
    /// <summary>
    /// 升级进度窗口：等待主程序退出，解压升级包覆盖程序目录，再启动主程序
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly UpgradeParam upgradeParam;

        public MainWindow(UpgradeParam param)
        {
            InitializeComponent();
            upgradeParam = param;
            Title = ResourceHelper.Instance.GetString("Title");
            txtVersion.Text = string.Format(ResourceHelper.Instance.GetString("Version"), param.UpgradeVersion);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Task.Factory.StartNew(Upgrade);
        }

        /// <summary>
        /// 执行升级，无论成败最后都重新启动主程序并关闭窗口
        /// </summary>
        private void Upgrade()
        {
            var helper = new UpgradeHelper(upgradeParam, AppDomain.CurrentDomain.BaseDirectory)
            {
                OnProgress = (percent, name) => ShowProgress(percent, string.Format(ResourceHelper.Instance.GetString("Updating"), name))
            };
            try
            {
                ShowProgress(0, ResourceHelper.Instance.GetString("Waiting"));
                // If the main program is still running after 30 seconds, the upgrade goes ahead
                // anyway and only a log entry records it.
                if (!helper.WaitMainExit(30000))
                {
                    Share.WriteLog("MainWindow", "主程序未退出: " + upgradeParam.MainFileName);
                }
                Share.WriteLog("MainWindow", "开始升级: " + helper.PackagePath);
                // The returned count is logged as the number of updated files. An exception here
                // skips the finished message and jumps to the failure branch.
                var count = helper.Apply();
                Share.WriteLog("MainWindow", "升级完成，更新文件数: " + count);
                ShowProgress(100, ResourceHelper.Instance.GetString("Finished"));
            }
            catch (Exception ex)
            {
                Share.WriteLog("MainWindow", "升级失败: " + ex);
                ShowProgress(0, string.Format(ResourceHelper.Instance.GetString("Failed"), ex.Message));
                // 留时间看清失败原因
                Thread.Sleep(3000);
            }

            // The restart has its own try, so a failed start is logged and the window still
            // closes.
            try
            {
                Share.WriteLog("MainWindow", "启动主程序: " + helper.MainFilePath);
                helper.StartMain();
            }
            catch (Exception ex)
            {
                Share.WriteLog("MainWindow", "启动主程序失败: " + ex);
            }
            Dispatcher.BeginInvoke(new Action(Close));
        }

        private void ShowProgress(int percent, string msg)
        {
            // BeginInvoke queues the update without making the upgrade task wait for the UI
            // thread.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                progress.Value = percent;
                txtMsg.Text = msg;
            }));
        }
    }
}
