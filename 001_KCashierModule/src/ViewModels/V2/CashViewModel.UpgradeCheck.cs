/*
 * Handles the upgrade check and alarm tips for the cash view. VerifyUpdate shows a verifying tip,
 * queries the data service, uploads the error log on a background task and, when the check
 * succeeds and DataModel.HasUpdate is set, asks the user to confirm. After confirmation and a
 * passing ExitVerify, a background task locates the upgrade executable, rewrites stored
 * credentials and stops the user session and devices. It then starts the upgrade tool and ends the
 * process on the view's dispatcher. ShowAlarm reports a '|'-separated message to the server and
 * shows its first two parts in a tips dialog.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Tools;
using K.Core.ViewModels;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Views;
using K.Core.Events;
using K.Model.Responses;
using K.Model.Requests;
using K.Service;
using Newtonsoft.Json;
using System;
using System.IO;

namespace K.CashierModule.ViewModels.V2
{
    public partial class CashViewModel : BaseViewModel, INavigationAware
    {
        #region ---- 命令事件处理 ----
        /// <summary>
        /// 查询升级信息并检查对应的服务器状态 -->  附带的有提交日志 
        /// </summary>
        private void VerifyUpdate()
        {
            this.SetTopTips(IconTypes.warn,K.Controls.Properties.Lang.label_newupdate_verifying);
            // Upgrade runs synchronously on the calling thread before the log upload starts, so
            // the UI waits for the check but not for the upload.
            var result = this.dataService.Upgrade("1");
            // Not awaited; its outcome does not affect the upgrade decision.
            TaskExHelper.Run(() => {
                logger?.Info("开始提交错误日志：");
                var path = $"{AppDomain.CurrentDomain.BaseDirectory}{GlobalClass.ErrorFileLog.LogPath}";
                this.dataService.Upload(path);
            });
            // HasUpdate is read from the existing view model, not from this result; result only
            // decides whether the prompt can appear at all.
            if (result != null && result.Code==CodeType.Success)
            {
                this.logger?.Info("开始升级");

                //检查是否有强制升级
                if (this.DataModel.HasUpdate)
                {
                    this.dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title=&message={K.Controls.Properties.Lang.tip_upgrade_notify}&text={K.Controls.Properties.Lang.bt_cancel}#{K.Controls.Properties.Lang.bt_ok}"), dr => {
                        // Only Yes proceeds. With the "cancel#ok" captions, the tips dialog
                        // returns Yes from its OK command.
                        if (dr.Result == ButtonResult.Yes)
                        {
                            //  强制升级,升级需要把所有的数据提交然后退出
                            if (this.ExitVerify(true, false, K.Controls.Properties.Lang.label_upgrade))
                            {
                                TaskExHelper.Run(() =>
                                {
                                    //判断是否获取本地更新文件
                                    if (!string.IsNullOrEmpty(GlobalClass.HeartbeatData?.Upgrade_file_path))
                                    {
                                        string path = GetNewestUpdateExe(GlobalClass.HeartbeatData?.Upgrade_file_path);//path是返回的全路径+文件名称
                                                                                                                       //获取升级后文件
                                        if (string.IsNullOrEmpty(path))
                                        {
                                            logger?.Info("当前获取到的升级文件为空");
                                            return;
                                        }
                                        // 升级工具的路径 -- 主要是头部
                                        var updateExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
                                        if (!File.Exists(updateExePath))
                                        {
                                            logger?.Info("当前目录下升级文件" + "不存在,升级文件路径：" + updateExePath);
                                            return;
                                        }
                                        string readid = IniHelper.Read_Password("default", "id", "");
                                        string readpwd = IniHelper.Read_Password("default", "password", "");
                                        IniHelper.Write_Password("1", readid, readpwd);

                                        this.dataService.UserStop();

                                        //  退出设备
                                        this.containerExtension.Resolve<DeviceHelper>().CloseDevice();

                                        // 获取升级文件位置
                                        string upgradefile = GlobalClass.HeartbeatData?.Upgrade_file_path;
                                        // 现在的文件路径
                                        var path1 = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
                                        // The base directory is converted to forward slashes and
                                        // lower case and then removed from the path. For example,
                                        // base "C:\App\" becomes "c:/app/", which turns
                                        // "c:/app/update/x.zip" into "update/x.zip". A path that
                                        // differs in case or uses backslashes is left whole.
                                        upgradefile = upgradefile.Replace(path1.Replace("\\", "/").ToLower(), "");
                                        // 启动升级文件
                                        string appName = "K.WindowShell.exe";

                                        logger?.Info("updatefile：" + upgradefile + "------ Version：" + VersionManager.Version + " ------- appName:" + appName + "  ---------------updateExePath：" + updateExePath);
                                        //退出此程序，并且打开升级工具程序，传入需要升级的
                                        string args = $"\"{upgradefile}\" {VersionManager.Version} {appName}";

                                        // 程序退出
                                        this.CurrentView.Dispatcher.Invoke(() =>
                                        {
                                            // The ini write and both process kills happen before
                                            // the upgrade tool is started.
                                            IniHelper.Write("1", "");
                                            CommHelper.KillServer();
                                            CommHelper.KillProcess("km_readcard");
                                            //打开升级的控制台程序
                                            System.Diagnostics.Process.Start(updateExePath, args);
                                            //退出当前程序
                                            Environment.Exit(0);
                                        });
                                    }
                                });
                            }
                        }
                    });
                }
                else
                {
                    this.SetTopTips(IconTypes.warn, K.Controls.Properties.Lang.label_newupdate_verifying);
                }
            }
            else
            {
                // A null result passes null as the tip text.
                this.SetTopTips(IconTypes.warn, result?.Message);
            }

        }              
        #endregion

        #region ---- 告警提示 ----
        private  void ShowAlarm(string msg) {
            
                // The first part becomes the title and the second the message, so "Disk|Space low"
                // gives title "Disk". The full string, separator included, is what gets sent to
                // the server. Without a '|' the read of arr[1] throws IndexOutOfRangeException,
                // and any part after the second is ignored.
                string[] arr = msg.Split('|');
                dataService.Alram(GlobalClass.User?.Token, msg);
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={arr[0]}&message={arr[1]}&text={K.Controls.Properties.Lang.bt_understand}&EnterKeyText=Esc"));
            }
        #endregion

    }
}
