/*
 * Handles what the cashier screen does after a payment and runs its settings-menu actions (exit,
 * sign-off, away-from-desk, upgrade, settings, about), plus the member badge shown on the cart.
 * The two PayFinished overloads announce the amount, print receipts, kitchen tickets and cup
 * stickers on a background task, and then reset the cart and member state on the calling thread.
 * SelectSetting is the menu entry point: it marks the chosen item and, after a short delay, runs
 * the matching action on the UI dispatcher. Most menu actions first check a permission through
 * GetUserPowerAuthority and fall back to an AuthorizeDialog. Reset and UpdateVipInfo write shared
 * CashierModel and GlobalClass state that the rest of the view model reads.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.ViewModels.Dialogs;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs;
using K.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Models;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace K.CashierModule.ViewModels
{
    public partial class CashierViewModel : BaseViewModel, INavigationAware
    {
        #region 方法


        //付款完成后的自助处理方法
        private void PayFinished(Response<PayDataModel> result, bool isSpeak = false)
        {
            // The voice service speaks the amount right away, on the caller's thread. When the
            // service is not launched, the optional fallback announcement runs inside the
            // background task below instead.
            if (voiceService.IsLaunch())
            {
                var payData = result.Data;
                if (payData != null)
                {
                    var voicetype = voiceService.ToEnum(payData.voice_pay_name);
                    voiceService?.Speaking(payData.voice_pay_amt, voicetype);
                }
            }
            // The warning dialog is raised from a helper task, so it is marshalled back through
            // the view's Dispatcher before ShowMessage is called.
            TaskExHelper.Run(() =>
             {
                 if(!string.IsNullOrWhiteSpace(result?.Data?.pay_warn_message))
                 {
                      var param = new ShowMessageParam("支付故障", result?.Data?.pay_warn_message, "我知道了", new QuickKey("F5", (int)Key.F5, "", false), false, true);
                      CurrentView.Dispatcher.Invoke(new Action(() =>
                      {
                          base.ShowMessage(param);
                      }));
                 }
                
             },null);
            // Printing runs on a separate task, so RefreshCart, AfterPayCompleted and
            // InitVipBilling below start without waiting for the printers. The task keeps reading
            // result.Data while the cart is being reset.
            Task.Factory.StartNew(() =>
            {
                if (isSpeak&& !voiceService.IsLaunch())
                {
                    logger.Info("开始播报声音");
                    speech.SpeechPaySuccess();
                }
                // Print is resolved from the container on each payment rather than kept in a
                // field.
                Print printHelper = containerExtension.Resolve<Print>();
                if (result.Data.union_pay_print != null)
                {
                    logger?.Info("PaymentViewModel-开始打印银联签单");
                    printHelper.PrintUnionSignBill(result.Data.union_pay_print.ToString());
                    logger?.Info("PaymentViewModel-结束打印银联签单");
                }
                // The cash-box flag "1" replaces the normal receipt call. With sale printing
                // enabled the receipt goes through PrintRetail with extra flags, which also covers
                // the drawer. Without it, only the USB drawer is opened and no receipt is printed.
                if (result.Data.open_cash_box == "1")
                {
                    logger?.Info("PaymentViewModel-开始开钱箱");
                    if (GlobalClass.EnableSalePrint)
                    {
                        printHelper.PrintRetail(result.Data, false, true);
                    }
                    else
                    {
                        printHelper.UsbOpenCashBox();
                    }
                    logger?.Info("PaymentViewModel-结束开钱箱");
                }
                else
                {
                    logger?.Info("PaymentViewModel-开始打印");
                    printHelper.PrintRetail(result.Data);
                    logger?.Info("PaymentViewModel-结束打印");
                }
                logger?.Info("PaymentViewModel-开始厨房");
                // The kitchen ticket is always sent, whichever receipt branch ran. PrintCook
                // receives cook_print as it is, even when it is null.
                printHelper.PrintCook(result.Data.cook_print);
                logger?.Info("PaymentViewModel-结束厨房");
                // Cup stickers print only when is_print_stick is exactly "1". Any other value,
                // including null, skips them.
                if (result?.Data?.is_print_stick == "1")
                {
                    logger?.Info("PaymentViewModel-开始杯贴打印");
                    printHelper.PrintStick(result?.Data?.print_stick_txt_data, result?.Data?.print_stick_column_data);
                    logger?.Info("PaymentViewModel-结束杯贴打印");
                }
            });
            // These three calls close the sale on the caller's thread: the cart is refreshed, the
            // after-payment hooks run, and member billing is reset for the next order.
            RefreshCart("PayFinished");
            AfterPayCompleted();
            InitVipBilling();
        }


        /// <summary>
        /// Does the same as the Response-based overload, but starts from a bare PayDataModel. This
        /// overload has no payment-warning dialog.
        /// </summary>
        private void PayFinished(PayDataModel data, bool isSpeak = false)
        {
            if (voiceService.IsLaunch() && data != null)
            {
                var voicetype = voiceService.ToEnum(data.voice_pay_name);
                voiceService?.Speaking(data.voice_pay_amt, voicetype);
            }
            // The background printing steps match the other overload and run in the same order:
            // sign bill, receipt or cash box, kitchen, cup sticker.
            Task.Factory.StartNew(() =>
            {
                if (isSpeak && !voiceService.IsLaunch())
                {
                    logger.Info("开始播报声音");
                    speech.SpeechPaySuccess();
                }
                Print printHelper = containerExtension.Resolve<Print>();
                if (data.union_pay_print != null)
                {
                    logger?.Info("PaymentViewModel-开始打印银联签单");
                    printHelper.PrintUnionSignBill(data.union_pay_print.ToString());
                    logger?.Info("PaymentViewModel-结束打印银联签单");
                }
                if (data.open_cash_box == "1")
                {
                    logger?.Info("PaymentViewModel-开始开钱箱");
                    if (GlobalClass.EnableSalePrint)
                    {
                        printHelper.PrintRetail(data, false, true);
                    }
                    else
                    {
                        printHelper.UsbOpenCashBox();
                    }
                    logger?.Info("PaymentViewModel-结束开钱箱");
                }
                else
                {
                    logger?.Info("PaymentViewModel-开始打印");
                    printHelper.PrintRetail(data);
                    logger?.Info("PaymentViewModel-结束打印");
                }
                logger?.Info("PaymentViewModel-开始厨房");
                printHelper.PrintCook(data.cook_print);
                logger?.Info("PaymentViewModel-结束厨房");
                if (data?.is_print_stick == "1")
                {
                    logger?.Info("PaymentViewModel-开始杯贴打印");
                    printHelper.PrintStick(data.print_stick_txt_data, data.print_stick_column_data);
                    logger?.Info("PaymentViewModel-结束杯贴打印");
                }
            });
            RefreshCart("PayFinished");
            AfterPayCompleted();
            InitVipBilling();
        }

        /// <summary>
        /// Gives callers outside this class the same container-resolved Print helper that the
        /// payment paths use.
        /// </summary>
        public Print GetPrintHelper()
        {
            return containerExtension.Resolve<Print>();
        }

        /// <summary>
        /// Highlights the key for the current mode, F1 in prepack mode and F2 otherwise, by
        /// publishing AppViewHighLightQuickKeyEvent from a helper task. The default event built
        /// first is always replaced before it is published.
        /// </summary>
        private void RefreshWorkQuickKey()
        {
            TaskExHelper.Run(() =>
            {
                AppViewHighLightQuickKeyEvent keyevent = new AppViewHighLightQuickKeyEvent();
                if (GlobalClass.IsPrePackType)
                {
                    keyevent = new AppViewHighLightQuickKeyEvent(new List<string>() { "F1" });
                }
                else
                {
                    keyevent = new AppViewHighLightQuickKeyEvent(new List<string>() { "F2" });
                }                
                eventAggregator.GetEvent<AppViewHighLightQuickKeyEvent>().Publish(keyevent);
            });
        }

        /// <summary>
        /// Turns off prepack mode through ChangePriceTag. Only on success are the cart, the
        /// highlighted quick key and the member fast-pay view refreshed. On failure the server
        /// message is shown as a top tip and the local state is left as it was.
        /// </summary>
        private void exitPrePack()
        {
            var resp = dataService.ChangePriceTag(new ChangePriceTagModel { token = GlobalClass.User.Token, operate = "200" });
            if (resp.Code == CodeType.Success)
            {
                RefreshCart(null);
                RefreshWorkQuickKey();
                showVipFastPay();
            }
            else
            {
                SetTopTips(IconTypes.fail, resp?.Message);
                return;
            }
        }

        /// <summary>
        /// Works as the exit/return key. In prepack mode it leaves prepack mode; otherwise it sends
        /// ReturnItem with the same operate code and refreshes the cart on success.
        /// </summary>
        private void exitReturn()
        {
            if (GlobalClass.IsPrePackType)
            {
                // A non-empty cart needs confirmation first. The exit runs only when ShowMessage
                // gives ButtonResult.No, and reading .Result waits for the dialog to close. An
                // empty or null item list exits at once.
                if (CashierModel.SaleItemList != null && CashierModel.SaleItemList.Count() > 0)
                {
                    var param = new ShowMessageParam("提示", "当前购物车，还有商品未进行预包装打印，请确定是否退出预包装打印模式？", "取消退出", "确定退出", QuickKey.NewF1(), QuickKey.NewF2(), false, false);
                    if (base.ShowMessage(param).Result == ButtonResult.No)
                    {
                        exitPrePack();
                    }
                }
                else
                {
                    exitPrePack();
                }
            }
            else
            {
                var resp = dataService.ReturnItem(new RefundModel { token = GlobalClass.User.Token, operate = "200" });
                if (resp.Code == CodeType.Success)
                {
                    RefreshCart(null);
                }
                else
                {
                    SetTopTips(IconTypes.fail, resp?.Message);
                    return;
                }
            }
        }

        /// <summary>
        /// 更改四舍五入规则
        /// </summary>
        private void ChangeRoundingMethod()
        {
            // The checkbox value has already changed when this runs, so it is sent to the server
            // as "1" or "0".
            string roundValue = CashierModel.RoundChecked ? "1" : "0";
            var response = dataService.ChangeRoundUp("200", roundValue);
            if (response.Code == CodeType.Success)
            {
                // Only a successful response updates the cached order setting, so the cache always
                // matches what the server accepted.
                GlobalClass.Setting.order.is_open_round_up = roundValue;
            }
            else
            {
                // On failure the checkbox is set back from the cached setting, so the UI does not
                // show a rounding mode the server rejected.
                CashierModel.RoundChecked = GlobalClass.Setting.order.is_open_round_up == "1" ? true : false;
                SetTopTips(IconTypes.fail, response?.Message);
            }
        }

        /// <summary>
        /// 考勤退出功能
        /// </summary>
        private void Exit()
        {
            // verify must pass before anything is shown or closed. If it fails, the exit stops
            // here with no side effects.
            if (!verify(true, true, "退出")) return;

            videoSuperposerService.ClearTxt();
            videoSuperposerService.Show("系统退出", null);
            // The overlay text stays for 200 ms before Leave is called. The sleep blocks the
            // calling thread.
            Thread.Sleep(200);
            videoSuperposerService.Leave();
            // With the 24-hour branch flag set to "1", confirming also calls Shift before
            // UserStop. Both branches then shut down in the same order: AI service, user stop,
            // devices, card-reader process, ShutdownHelper, and finally killing this process.
            if (GlobalClass.Config.Branch_24hour == "1")
            {
                this.dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=进行交班并退出？&message=&text=取消#确定&logo=true"), (dr) =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        _aiService.Close();
                        dataService.Shift();
                        dataService.UserStop();
                        containerExtension.Resolve<DeviceHelper>().CloseDevice();

                        KillICService();
                        ShutdownHelper.ShutdownMethod();
                        // The process is killed outright, not closed through Application.Shutdown,
                        // so nothing after this line runs.
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                    }
                });
            }
            else
            {
                this.dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=warn&title=退出收银&message=是否退出前台收银&text=取消#确定&logo=true"), (dr) =>
                {
                    if (dr.Result == ButtonResult.Yes)
                    {
                        _aiService.Close();
                        dataService.UserStop();
                        containerExtension.Resolve<DeviceHelper>().CloseDevice();

                        KillICService();
                        ShutdownHelper.ShutdownMethod();
                        System.Diagnostics.Process.GetCurrentProcess().Kill();
                    }
                });
            }
        }

        /// <summary>
        /// 退出IC读卡程序
        /// </summary>
        private void KillICService()
        {
            // Ends the separate card-reader process by name. Reset and Exit both call this before
            // devices are closed.
            CommHelper.KillProcess("km_readcard");
        }

        /// <summary>
        /// Runs the focus callback stored on CashierModel through
        /// Application.Current.Dispatcher.Invoke, so it can be called from any thread. A null
        /// callback does nothing, and any exception is logged and swallowed.
        /// </summary>
        public void ExecuseGetFocuseAction()
        {
            try
            {
                if (CashierModel.GetFocusedAction != null)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        CashierModel.GetFocusedAction();
                    }), new object[] { });
                }
            }
            catch (Exception e)
            {
                logger?.Info("ExecuseGetFocuseAction异常：" + e.Message);
            }
        }

        /// <summary>
        /// 打开设置窗口
        /// </summary>
        private void Setting()
        {
            // Toggles the settings panel. Only the transition to visible publishes
            // HideKeybordEvent, so the on-screen keyboard does not sit over the panel.
            CashierModel.IsShowSetting = !CashierModel.IsShowSetting;
            if (CashierModel.IsShowSetting)
            {
                eventAggregator.GetEvent<HideKeybordEvent>().Publish();
            }
        }

        /// <summary>
        /// 进行升级处理
        /// </summary>
        private void ExeUpgrade()
        {
            // The server check runs on a background task. The lock makes concurrent requests take
            // turns at the Upgrade call. Each one still queues its own UI handling through
            // BeginInvoke, which runs after the lock is released.
            Task.Factory.StartNew(() =>
            {
                //避免重复检查
                lock (UpgradeCheckLock)
                {
                    var retValue = dataService.Upgrade("1");
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (retValue != null && retValue.Code == CodeType.Success)
                        {
                           
                            var upgradeModel = retValue.Data;
                            string downloadUrl = upgradeModel.download_url;
                            string releaseVersion = upgradeModel.release_version;
                            // Both versions are parsed as double, so they must be plain decimal
                            // numbers. For example, release "3.2" against local "3.1" gives 3.2 >
                            // 3.1 and takes the upgrade path. An equal or lower release shows the
                            // already-latest tip.
                            if (double.Parse(releaseVersion) > double.Parse(GlobalClass.AppVer))
                            {
                                // 心跳已报本地升级包：确认后由升级程序安装
                                if (CashierModel.HasUpdate)
                                {
                                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title=&message={K.Controls.Properties.Lang.tip_upgrade_notify}&text={K.Controls.Properties.Lang.bt_cancel}#{K.Controls.Properties.Lang.bt_ok}"), ShowUpgradeTip_ConfirmCall);
                                }
                                else if (!string.IsNullOrEmpty(downloadUrl))
                                {
                                    // A URL ending in ".exe" (any letter case) is treated as an
                                    // installer download and passes upgradeCode=-2 to the download
                                    // dialog. Other URLs are treated as compressed packages.
                                    if (downloadUrl.ToLower().EndsWith(".exe"))
                                    {
                                        IDialogResult slectedResult = new DialogResult();
                                        // slectedResult is read straight after ShowDialog returns.
                                        // This relies on the callback having already run by then.
                                        // Otherwise the default DialogResult is read and nothing
                                        // happens.
                                        dialogService.ShowDialog("DownProcessDialog", new DialogParameters($"url={downloadUrl}&upgradeCode=-2"), r => slectedResult = r);
                                        if (slectedResult.Result == ButtonResult.Yes)
                                        {
                                            string path = slectedResult.Parameters.GetValue<string>("path");
                                            if (!string.IsNullOrEmpty(path))
                                            {
                                                Mouse.OverrideCursor = Cursors.Wait;
                                                Thread.Sleep(300);
                                                // The installer is looked for at Install\install.exe
                                                // under the app folder. The app shuts down once a
                                                // download path is returned, even if that file is
                                                // missing.
                                                string updater = $@"{GlobalClass.ExePath}\Install\install.exe";
                                                if (File.Exists(updater))
                                                {
                                                    Process.Start(updater);
                                                }
                                                Mouse.OverrideCursor = null;
                                                Application.Current.Shutdown(0);
                                            }

                                        }
                                    }
                                    else
                                    {
                                        IDialogResult slectedResult = new DialogResult();
                                        dialogService.ShowDialog("DownProcessDialog", new DialogParameters($"url={downloadUrl}"), r => slectedResult = r);
                                        if (slectedResult.Result == ButtonResult.Yes)
                                        {
                                            string path = slectedResult.Parameters.GetValue<string>("path");
                                            if (!string.IsNullOrEmpty(path))
                                            {
                                                Mouse.OverrideCursor = Cursors.Wait;
                                                Thread.Sleep(300);

                                                // The package is unpacked into a directory that
                                                // StorageHelper derives from the downloaded path and
                                                // the "velveto.update" name. If unpacking fails,
                                                // nothing further happens and no tip is shown.
                                                string programTargetPath = StorageHelper.GetDirectoryName(path, "velveto.update");

                                                //解压包
                                                if (FileHelper.UnCompress(path, programTargetPath))
                                                {
                                                    string tmp = $"{programTargetPath}/tmp";
                                                    if (!System.IO.Directory.Exists(tmp))
                                                        System.IO.Directory.CreateDirectory(tmp);

                                                    string updateDir = $@"{GlobalClass.ExePath}\";

                                                    // GetNewestUpdateExe returns an empty string both
                                                    // when no executable is found and when it throws,
                                                    // and either case goes to the cleanup branch.
                                                    string ext_Value = GetNewestUpdateExe(programTargetPath);
                                                    //copy最新的app.exe
                                                    if (!string.IsNullOrEmpty(ext_Value))
                                                    {
                                                        if (!string.IsNullOrEmpty(ext_Value))
                                                        {
                                                            // An empty .lk marker named after the chosen
                                                            // executable is written in the app folder before
                                                            // that executable is launched from the app folder.
                                                            // The app shuts down only if the executable exists
                                                            // there.
                                                            markNewestFileFlag(updateDir + $"{ext_Value}.lk");
                                                        }
                                                        {
                                                            var newestUpdateExe = Path.Combine(updateDir, ext_Value);
                                                            if (File.Exists(newestUpdateExe))
                                                            {
                                                                Process.Start(newestUpdateExe);
                                                                Mouse.OverrideCursor = null;
                                                                Application.Current.Shutdown(0);
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // On failure the update folder under the app path is
                                                        // deleted recursively before the failure tip is
                                                        // shown.
                                                        var UpdateDir = $@"{GlobalClass.ExePath}\yckpos.update";
                                                        if (System.IO.Directory.Exists(UpdateDir))
                                                        {
                                                            System.IO.Directory.Delete(UpdateDir, true);
                                                        }
                                                        SetTopTips(IconTypes.warn, "更新获取失败！");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // The download dialog confirmed but returned no
                                                // path, so this counts as a failed update.
                                                SetTopTips(IconTypes.warn, "更新获取失败！");
                                            }
                                        }
                                    }
                                }
                            }
                            else
                                SetTopTips(IconTypes.warn, "已经是最新版本，暂时不需要更新");
                        }
                        else
                        {
                            // A null response and a non-success code both end here. A null
                            // response gives a null message.
                            SetTopTips(IconTypes.fail, retValue?.Message);
                        }
                    }));
                }
            });
        }

        /// <summary>
        /// 找出拷贝来的更新文件，拷贝完毕后删除该文件夹
        /// </summary>
        /// <returns></returns>
        private string GetNewestUpdateExe(string updatefile)
        {
            // The empty string is the "not found" result. It is also returned when UpgradeTool
            // throws, because the exception is only logged.
            string ReVal = "";
            try
            {
                // UpgradeTool scans the unpacked folder. Its messages are forwarded to the log,
                // and empty ones are dropped.
                var tool = new UpgradeTool(updatefile, "")
                {
                    OnSendMessage = (msg) =>
                    {
                        if (!string.IsNullOrEmpty(msg))
                        {
                            logger?.Info(msg);
                        }
                    }//写日志
                };
                ReVal = tool.FindNewestUpdateExe();
            }
            catch (Exception ex)
            {
                logger?.Info($"GetNewestUpdateExe,拷贝异常:" + ex.Message);
            }
            return ReVal;
        }

        /// <summary>
        /// 标记最新的升级程序（写一个空的 .lk 标记文件）
        /// </summary>
        private void markNewestFileFlag(string flagFile)
        {
            // Writes a zero-length file, replacing any file already at that path. Write errors are
            // logged and not rethrown, so the upgrade flow continues.
            try
            {
                File.WriteAllText(flagFile, string.Empty);
            }
            catch (Exception ex)
            {
                logger?.Info($"markNewestFileFlag异常:" + ex.Message);
            }
        }

        /// <summary>
        /// 找出拷贝来的更新文件，拷贝完毕后不删除该文件夹，在app启动完成后在删除
        /// </summary>
        /// <returns></returns>
        private string FindNewestUpdateExe()
        {
            // Same search as GetNewestUpdateExe, but uses UpgradeTool's parameterless constructor
            // and lets exceptions propagate to the caller.
            var tool = new UpgradeTool()
            {
                OnSendMessage = (msg) =>
                {
                    if (!string.IsNullOrEmpty(msg))
                    {
                        logger?.Info(msg);
                    }
                }//写日志
            };
            return tool.FindNewestUpdateExe();
        }


        /// <summary>
        /// 版本检测
        /// </summary>
        private void Update()
        {
            // Only shows a failure tip. No version check is made here.
            SetTopTips(IconTypes.fail, "该功能尚在设计开发中，敬请期待");
        }

        /// <summary>
        /// 弹出关于窗口
        /// </summary>
        private void About()
        {
            // The dialog is looked up by the AboutDialog type name, so the registered dialog name
            // must match that class name.
            dialogService.ShowDialog(typeof(AboutDialog).Name);
        }

       

        private void SelectSetting(object obj)
        {
            // Non-KeyValue arguments are ignored. Every item in both the top and bottom lists is
            // deselected first, so only the clicked item stays highlighted.
            if (obj is KeyValue kv)
            {
                foreach (var item in CashierModel.TopSetting)
                {
                    item.IsSelect = false;
                }
                foreach (var item in CashierModel.BottomSetting)
                {
                    item.IsSelect = false;
                }
                kv.IsSelect = true;

                Task.Factory.StartNew(() =>
                {
                    // The 100 ms wait on a background task lets the highlight show before the
                    // action runs. The switch itself runs on the UI thread through
                    // Dispatcher.Invoke.
                    TaskEx.Delay(100).Wait();
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        switch (kv.Key)
                        {
                            case "修改密码":
                                CashierModel.IsShowSetting = false;
                                // In practice mode this return exits the dispatcher lambda early.
                                // The closing lines that clear the selection and hide the panel
                                // are skipped for this case.
                                if (ResoucesHelper.IsPracticeModel())
                                {
                                    SetTopTips(IconTypes.fail, "该业务暂不支持进行练习操作");
                                    return;
                                }
                                var auth = GetUserPowerAuthority("user_change_password");
                                // No permission record (or an empty operate value) while
                                // CashierModel.IsShow is false only shows the not-yet-available
                                // info dialog. Operate "0" needs an AuthorizeDialog first; any
                                // other operate value opens the password view directly.
                                if (string.IsNullOrWhiteSpace(auth?.operate) && !CashierModel.IsShow)
                                {
                                    dialogService.Show("InfoDialog", new DialogParameters("message=该功能尚在设计开发中，敬请期待"), null);
                                }
                                else
                                {
                                    if(auth?.operate == "0")
                                    {
                                        string type = "user_change_password";
                                        var value = "";
                                        dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={type}&value={value}&name={auth?.auth_name}"), (drs) =>
                                        {
                                            if (drs.Result == ButtonResult.Yes)
                                            {
                                                dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={typeof(ModifyPayPasswordView).Name}&haspwd={true}&value="), (re) =>
                                                {
                                                    
                                                });   
                                            }
                                        });
                                    }
                                    else
                                    {
                                        dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={typeof(ModifyPayPasswordView).Name}&haspwd={true}&value="), (re) =>
                                        {

                                        });
                                    }
                                }
                                break;
                            case "班中离机":
                                // Leaving mid-shift resets the app while keeping the current user
                                // id. The away-duty login flag is then set so that later code can
                                // see how the reset happened.
                                if (!verify(true, false, "班中离机")) break;
                                var away_duty = GetUserPowerAuthority("away_duty");
                                // Operate "1" skips authorization. Any other value, or a missing
                                // record, needs AuthorizeDialog to return Yes.
                                if(away_duty?.operate == "1")
                                {
                                    Reset(GlobalClass.UserId);
                                    GlobalClass.IsAwaydDutyLogin = true;
                                }
                                else
                                {
                                    string type = "away_duty";
                                    var value = "";
                                    dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={type}&value={value}&name={away_duty?.auth_name}"), (drs) =>
                                    {
                                        if (drs.Result == ButtonResult.Yes)
                                        {
                                            Reset(GlobalClass.UserId);
                                            GlobalClass.IsAwaydDutyLogin = true;
                                        }
                                    });
                                }
                                break;
                            case "身份注销":
                                if (!verify(true, true, "注销")) break;
                                // Sign-off calls Reset with no user. Reset treats that empty id as
                                // a full sign-off and turns sale printing back on.
                                Reset();
                                break;
                            case "最小化":
                                CashierModel.IsShowSetting = false;
                                Application.Current.MainWindow.WindowState = WindowState.Minimized;
                                break;
                            case "设置":
                                var settings = GetUserPowerAuthority("settings");
                                // With direct permission, the settings dialog's close callback
                                // restores input focus. The path through authorization opens it
                                // without that callback.
                                if(settings?.operate == "1")
                                {
                                    kv.IsSelect = false;
                                    CashierModel.IsShowSetting = false;
                                    dialogService.ShowDialog(typeof(SettingDialog).Name, dr => { ExecuseGetFocuseAction(); });
                                }
                                else
                                {
                                    string type = "settings";
                                    var value = "";
                                    dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={type}&value={value}&name={settings?.auth_name}"), (drs) =>
                                    {
                                        if (drs.Result == ButtonResult.Yes)
                                        {
                                            kv.IsSelect = false;
                                            CashierModel.IsShowSetting = false;
                                            dialogService.ShowDialog(typeof(SettingDialog).Name);
                                        }
                                    });
                                }
                                break;
                            case "关于":
                                CashierModel.IsShowSetting = false;
                                this.About();
                                break;
                            case "退出":
                                CashierModel.IsShowSetting = false;
                                this.Exit();
                                break;
                        }
                        // Runs after every case except the early practice-mode return, so the menu
                        // item and panel are always cleared once an action has started.
                        kv.IsSelect = false;
                        CashierModel.IsShowSetting = false;
                    }), new object[] { });
                });
            }
        }

        /// <summary>
        /// 对应用程序重置，比如清空当前订单数据重置当前收银员ID等操作
        /// </summary>
        /// <param name="user"></param>
        private void Reset(string user = "", bool isPractice = false)
        {
            // The whole reset runs synchronously on the UI dispatcher, so callers on background
            // threads block until it finishes.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                GlobalClass.IsReStart = true;
                KillICService();
                // The practice window is hidden only while practice mode is on. The practice
                // setting is written back to "False" unless the caller asked to stay in practice
                // mode.
                if (ResoucesHelper.IsPracticeModel()) PracticeWinHelper.Instance.SetWindowVisible(false);
                if(!isPractice) ResoucesHelper.SetPracticeVal("False");
                containerExtension.Resolve<DeviceHelper>().CloseDevice();
                // ResetEvent carries the user id. An empty string means a full sign-off; a real id
                // keeps that user, as the away-from-desk path does.
                eventAggregator.GetEvent<ResetEvent>().Publish(user);
                GC.Collect();
                if (string.IsNullOrEmpty(user))
                {
                    GlobalClass.EnableSalePrint = true;
                }
                UpdateQuickKey();
                UpdateVipInfo(null);
                // isResetApp is set last, after quick keys and the member badge have been reset.
                isResetApp = true;
            }), new object[] { });
        }

        private void Dispose()
        {

        }

        private void Vip()
        {
            // In prepack mode a warning is shown and focus is restored afterwards. In this case
            // the settings panel is not closed by the last line.
            if( GlobalClass.IsPrePackType)
            {
                string msg = "预包装打印模式，会员消费无效！";
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title=&message={msg}&text=我知道了"), (dr) =>
                {
                    ExecuseGetFocuseAction();
                });
                return;
            }
            if (!CashierModel.HasVip)
            {
                // Without a member attached, AllowVipConsume must pass before the query dialog
                // opens. The button width is passed with two decimals, for example 120.5 becomes
                // "120.50".
                if (!AllowVipConsume()) return;
                dialogService.ShowDialog(typeof(QueryVipView).Name, new DialogParameters($"btnwidth={BtnVipWidth.ToString("F2")}"), (dr) =>
                {
                    ExecuseGetFocuseAction();
                });
            }
            else
            {
                //清除会员
                //提示
                var response = dataService.VipClear(GlobalClass.User.Token);
                // With a member attached, the key clears it instead. Both success and the
                // over-cart-limit code refresh the cart, because the server has changed the order
                // in both cases.
                if (response.Code == CodeType.Success)
                {
                    RefreshCart(null);
                }
                else if (response.Code == CodeType.VipOverCartLimit)
                {
                    string msgtitle = "";
                    string items = "";
                    if (response.Data != null)
                    {
                        // For the over-limit code, Data is read as JSON for a title and item list.
                        // The items are serialized again and passed through
                        // ReplaceOrRestoreExceptionString before being embedded in the dialog
                        // parameter string.
                        var exchangeMsg = JsonConvert.DeserializeObject<ExchangeMsgModel>(response.Data.ToString());
                        msgtitle = exchangeMsg?.Title;
                        if (exchangeMsg?.Items != null)
                        {
                            items = JsonConvert.SerializeObject(exchangeMsg?.Items);
                            items = CommHelper.ReplaceOrRestoreExceptionString(items, true);
                        }
                    }
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={msgtitle}&message={response.Message}&text=我知道了&itemlist={items}"));

                    RefreshCart(null);
                }
                else
                {
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title=&message={response.Message}&text=我知道了"));
                }
            }
            CashierModel.IsShowSetting = false;
        }

        /// <summary>
        /// Operate "0" needs authorization, and ok becomes true only if the dialog callback sees
        /// Yes before ShowDialog returns. Any other non-null record is allowed, including one whose
        /// operate is null; a null record is refused.
        /// </summary>
        public bool AllowVipConsume()
        {
            bool ok = false;
            var auth = GetUserPowerAuthority("vip_consume");
            if (auth?.operate == "0")
            {
                string type = "vip_consume";
                var value = "";
                dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type={type}&value={value}&name={auth?.auth_name}"), (drs) =>
                {
                    if (drs.Result == ButtonResult.Yes)
                    {
                        ok = true;
                    }
                });
            }
            else
            {
                ok = auth != null;
            }
            return ok;
        }

        private void UpdateVipInfo(QueryVip vip = null)
        {
            // Falls back to the empty badge when there is no member, when the info list is empty,
            // or when name, number and member number are all empty. A null list does not trigger
            // this on its own, because a null Count makes the comparison false.
            if (vip == null || (vip.VipShowInfo?.Count <= 0 || (string.IsNullOrEmpty(vip.CategoryName) && string.IsNullOrEmpty(vip.CategoryNo) && string.IsNullOrEmpty(vip.VipNo))))
            {
                CashierModel.VipText1 = "";
                CashierModel.VipText2 = "会员";
                CashierModel.VipText3 = "";
                CashierModel.VipMCodeIcon = "";
                CashierModel.VipFontSize = 32;
                CashierModel.VipImgSize = 48;
                CashierModel.VipSelectIcon = CashierModel.DefaultVipIcon;
                CashierModel.HasVip = false;
                CashierModel.VipNo = string.Empty;
                CashierModel.IsVipQuickPay = false;
                CashierModel.VipImageMargin = new Thickness(10, 0, 0, 0);
                // The width is computed after VipFontSize is set to 32, so at 1024 or 800 pixel
                // widths the font ends up at 35.
                CashierModel.VipWidth = GetPrimaryScreeToVIPMaxWidth();
                return;
            }
            // Only counts of 1, 2 or 3 fill the text lines. Lines that are not filled keep their
            // previous values, and a count above 3 leaves all three unchanged.
            if (vip.VipShowInfo?.Count == 1)
            {
                CashierModel.VipText1 = vip.VipShowInfo[0].value;
            }
            if (vip.VipShowInfo?.Count == 2)
            {
                CashierModel.VipText1 = vip.VipShowInfo[0].value;
                CashierModel.VipText2 = vip.VipShowInfo[1].value;
                // The second line is capped at 11 characters. For example, a 15-character value
                // keeps its first 11.
                if (CashierModel.VipText2.Length > 11)//11个字符*2像素*4号字体=88
                {
                    CashierModel.VipText2 = CashierModel.VipText2.Substring(0, 11);
                }

            }
            if (vip.VipShowInfo?.Count == 3)
            {
                CashierModel.VipText1 = vip.VipShowInfo[0].value;
                CashierModel.VipText2 = vip.VipShowInfo[1].value;
                CashierModel.VipText3 = vip.VipShowInfo[2].value;
            }
            CashierModel.VipWidth = GetPrimaryScreeToVIPMaxWidth();
            CashierModel.VipImageMargin = new Thickness(0, 0, 0, 0);
            if (vip.VipShowInfo != null)
            {
                // The font size is set after GetPrimaryScreeToVIPMaxWidth, so it replaces the 35
                // that method sets at small widths. Three or more entries give 24; otherwise 36.
                CashierModel.VipFontSize = this.AdjustFontSize(vip.VipShowInfo.Count);
            }
            else
            {
                CashierModel.VipFontSize = 36;
            }
            CashierModel.VipImgSize = 24;
            CashierModel.VipSelectIcon = CashierModel.SelectVipIcon;
            CashierModel.HasVip = true;
            CashierModel.VipNo = vip.VipNo;
            // Quick pay and the member-code icon are turned on only by the exact string "1".
            CashierModel.IsVipQuickPay = vip.IsQuickPay == "1" ? true : false;
            if (vip.Member_code_pay == "1")
            {
                CashierModel.VipMCodeIcon = vip.Member_code_pay;
            }
            else
            {
                CashierModel.VipMCodeIcon = "";
            }
        }

        /// <summary>
        /// Only the entry count matters: above 2 gives 24, otherwise 36. The screen factor is
        /// computed but does not change the result.
        /// </summary>
        private double AdjustFontSize(int cot)
        {
            var VipTextFactor = (SystemParameters.PrimaryScreenWidth / 1920);
            double fontsize = 0;
            if (cot > 2)
            {
                fontsize = 24;
            }
            else
            {
                fontsize = 36;
            }
            return fontsize;
        }

        /// <summary>
        /// Widths are matched exactly against 1920, 1024 and 800. Any other width, for example
        /// 1366, gets the default of 280. The 1024 and 800 cases also set VipFontSize to 35 as a
        /// side effect.
        /// </summary>
        private double GetPrimaryScreeToVIPMaxWidth()
        {
            var PrimaryScreenWidth = SystemParameters.PrimaryScreenWidth;
            double retValue = 0;
            if (PrimaryScreenWidth == 1920)//输出(1980×1080) 全高清优选机
            {
                retValue = 354;
            }
            else if (PrimaryScreenWidth == 1024)//输出(1024×768) XGA 增强型矩阵图形阵列；
            {
                CashierModel.VipFontSize = 35;//1024分辨率下字体为35
                retValue = 254;//1024分辨率下会员卡的宽度设置为困难254，
                               //否则会出现显示两行的情况句会导致工具栏按钮进行滚动出现，而不受是否开启滚动设置了
            }
            else if (PrimaryScreenWidth == 800)//输出(800×600) SVGA 超级视频图形阵列；
            {
                CashierModel.VipFontSize = 35;//800分辨率下字体为35
                retValue = 254;//800分辨率下会员卡的宽度设置为困难254，
                               //否则会出现显示两行的情况句会导致工具栏按钮进行滚动出现，而不受是否开启滚动设置了
            }
            else
            {
                //实际设计时一点一点调试出来的宽度
                retValue = 280;
            }
            return retValue;
        }
        #endregion
    }
}
