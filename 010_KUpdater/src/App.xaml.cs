/*
 * Starts the updater: applies the configured language, builds upgrade parameters from the command
 * line and shows the main window modally.
 */
using K.Updater.Helper;
using K.Updater.Models;
using System.Windows;
using System.Windows.Threading;

namespace K.Updater
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            Share.WriteLog("App", "语言参数: " + ConfigHelper.ReadValue("Langs"));
            ResourceHelper.Instance.SetLang(ConfigHelper.ReadValue("Langs"));

            Share.WriteLog("App", "启动升级参数: " + string.Join(",", e.Args));
            // At least three arguments are needed; with fewer, the parameterless UpgradeParam is
            // used, and any beyond the third are ignored.
            var args = (e.Args.Length >= 3)
                ? new UpgradeParam(e.Args[0], e.Args[1], e.Args[2])
                : new UpgradeParam();
            
            Share.WriteLog("App", "组装后的升级参数: " + args.UpgradeFileName + ", " + args.UpgradeVersion + ", " + args.MainFileName);

            var win = new MainWindow(args);
            // ShowDialog blocks here until the window closes.
            win.ShowDialog();
        }
    }
}
