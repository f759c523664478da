/*
 * Backs the cashier's settings dialog: it turns settings messages from the event aggregator into
 * InfoDialog popups, manages closing and restarting, and loads and saves the UI theme. The
 * constructor resolves its services and subscribes to two events, keeping the tokens in eventDic
 * so that UnLoadData can unsubscribe them later. Theme data goes through dataService.SetTheme,
 * with operate "100" to read and "200" to save. A saved or loaded theme is applied by swapping one
 * merged resource dictionary and then publishing ChangeThemeEvent. Closing first kills the price
 * tag tool, then takes either the slider restart path or the server Restart path.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Threading;
using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.Views;
using K.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json;
using System.Windows.Controls;

namespace K.CashierModule.ViewModels.Dialogs
{
    public class SettingDialogViewModel : BaseViewModel, IDialogAware
    {
        private Service.IDataService dataService;
        public IDialogService dialogService;
        private Helpers.Print print;

        #region 属性
        /// <summary>
        /// 父Model传值
        /// </summary>
        public SettingDialogModel SettingDialogModel { get; set; }

        public DelegateCommand CloseCommand { get; set; }
        public DelegateCommand ShareSettingCommand { get; set; }
        public DelegateCommand<string> ChangeVersionCommand { get; set; }

        public event Action<IDialogResult> RequestClose;
        #endregion
        /// <summary>
        /// Maps each subscribed event to its token. Add throws on a duplicate key, so each event
        /// type can be subscribed only once here.
        /// </summary>
        private Dictionary<EventBase, SubscriptionToken> eventDic = new Dictionary<EventBase, SubscriptionToken>();

        public SettingDialogViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<Service.IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            SettingDialogModel = new SettingDialogModel();

            print = containerExtension.Resolve<K.CashierModule.Helpers.Print>();
            CloseCommand = new DelegateCommand(() => { close(); });
            ShareSettingCommand = new DelegateCommand(ShareSetting);
            ChangeVersionCommand = new DelegateCommand<string>(ChangeVersion);

            var token = eventAggregator.GetEvent<SettingMessageEvent>().Subscribe((x) => { Message(x); });
            eventDic.Add(eventAggregator.GetEvent<SettingMessageEvent>(), token);
            // Only SettingTipsInfo payloads are shown; any other payload on this event is ignored.
            token = eventAggregator.GetEvent<SettingMsgExEvent>().Subscribe((x) =>
            {
                if (x is SettingTipsInfo info)
                {
                    SetTopTips(info.IconType, info.Msg);
                }
            });
            eventDic.Add(eventAggregator.GetEvent<SettingMsgExEvent>(), token);
        }

        public void SetTopTips(IconTypes iconType, string msg)
        {
            // The parameters are built from an "&"-separated string, so an "&" inside the message
            // would split it. "A&B" is therefore sent as "A~#B".
            msg = msg?.Replace("&", "~#");
            dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"), null);
        }

        private void LoadData()
        {
            SettingDialogModel.TipTxt = "123";
        }

        /// <summary>
        /// 取消注册
        /// </summary>
        public void UnLoadData()
        {
            if (eventDic != null)
            {
                foreach (var even in eventDic.Keys)
                {
                    // The tokens are not removed from the dictionary afterwards, so a second call
                    // passes the same tokens again.
                    even.Unsubscribe(eventDic[even]);
                }
            }
        }

        private void Message(string str)
        {
            // The match is case-sensitive: "保存成功" and "save success" give success, while "Save
            // Success", null and empty strings give fail.
            var iconType = (!string.IsNullOrEmpty(str) && (str.Contains("成功") || str.Contains("success")))
                ? IconTypes.success
                : IconTypes.fail;
            SetTopTips(iconType, str);
        }

        #region 方法

        /// <summary>
        /// 关闭流程
        /// </summary>
        private void close()
        {

            // Runs first on every close path, including the slider restart path that returns
            // early.
            ClosePriceTagTool();
            // This path publishes ResetEvent as "userId#`password" and shows a modal tip. It
            // returns without raising RequestClose, because the process restarts through
            // ReStart.bat once the tip is dismissed.
            if (GlobalClass.IsSliderReStart)
            {
                ResoucesHelper.SetPracticeVal("False");
                eventAggregator.GetEvent<ResetEvent>().Publish($"{GlobalClass.UserId}#`{GlobalClass.Password}");
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.bt_log_in_again}&EnterKeyText=Enter&message={Lang.tip_lang_change}&text={Lang.bt_understand}"), (dr) =>
                {
                    CommHelper.KillProcess("km_readcard");
                    dataService.UserStop();
                    // Blocks the callback thread for 200 ms between UserStop and KillServer.
                    TaskEx.Delay(200).Wait();
                    CommHelper.KillServer();

                    CommHelper.KillProcess("TelsaTiaP");
                    CommHelper.KillProcess("TelsaTiaC");
                    CommHelper.KillProcess("TelsaTiaD");
                    var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReStart.bat");
                    System.Diagnostics.Process.Start(path);
                });
                return;
            }
            // RequestClose(null) below runs whether or not Restart succeeds. Only a null or failed
            // response also shows a tip whose title and message come from the response, and both
            // are empty when the response is null.
            var resData = dataService.Restart(GlobalClass.User.Token);
            if (resData == null || resData.Code != CodeType.Success)
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={resData?.Data?.title}&EnterKeyText=Enter&message={resData?.Data?.message}&text={Lang.bt_understand}"), (dr) =>
                {
                    try
                    {
                        GlobalClass.IsReStart = true;

                        ResoucesHelper.SetPracticeVal("False");
                        eventAggregator.GetEvent<ResetEvent>().Publish($"{GlobalClass.UserId}#`{GlobalClass.Password}");
                    }
                    catch (Exception)
                    {
                        // Exceptions from the reset are swallowed; the only action taken is a
                        // garbage collection.
                        GC.Collect();
                    }

                });

            }
            RequestClose?.Invoke(null);
        }

        private void ClosePriceTagTool()
        {
            try
            {
                // A null result means no matching process was found. Kill failures are logged and
                // not rethrown, so closing continues.
                var process = print.FindPosrPriceTagProcess("km_barcode_print", GlobalClass.PriceTagExePath);
                if (process != null)
                {
                    process.Kill();
                    logger.Info($"关闭进程:km_barcode_print");
                }
            }
            catch (Exception ex)
            {
                logger.Error($"关闭进程:km_barcode_print失败：{ex.Message}");
            }
        }

        /// <summary>
        /// 打开输入分享码
        /// 如果分享码输入成功本窗口关闭
        /// </summary>
        private void ShareSetting()
        {
            // The settings dialog closes only when the share dialog returns Yes with result
            // "close". Any other outcome leaves it open.
            dialogService.ShowDialog("ShareSettingView", dr =>
            {
                //如果分享码输入成功则本窗口关闭
                if (dr.Result == ButtonResult.Yes && dr.Parameters.GetValue<string>("result") == "close")
                {
                    // Passes Yes and result=close on to this dialog's own opener.
                    RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters("result=close")));
                }
            });
        }

        private void ChangeVersion(string version)
        {
            // Only "1" selects the new version; any other string, including null, sets it to
            // false.
            SettingDialogModel.IsNewVersion = version == "1";
        }

        /// <summary>
        /// 获取主题数据
        /// </summary>
        /// <param name="callBack"></param> 
        public void LoadTheme(Action<string> callBack)
        {
            // Asks the server for the current theme. If the call succeeds but theme_type is empty,
            // the callback is never invoked. If the call fails, the callback gets the locally
            // stored "Theme" value instead.
            PosThemeModel req = new PosThemeModel();
            req.token = GlobalClass.User.Token;
            req.operate = "100";
            var resP = dataService.SetTheme(req);
            if (resP.Code == CodeType.Success)
            {
                if (!string.IsNullOrEmpty(resP.Data.theme_type))
                {
                    // Hands ChangedTheme and the server's theme type to the helper and uses the
                    // theme name it returns. BlackTheme and WhiteTheme count as the old version.
                    var theme = SettingHelper.InitTheme(ChangedTheme, resP.Data.theme_type);
                    SettingDialogModel.IsNewVersion = !(theme == "BlackTheme" || theme == "WhiteTheme");
                    callBack?.Invoke(theme);
                }
            }
            else
            {
                var theme = ConfigHelper.ReadValue("Theme");
                callBack?.Invoke(theme);
            }
        }


        /// <summary>
        /// 自动关闭窗体
        /// </summary>
        public void CloseEx()
        {
            RequestClose?.Invoke(null);
        }

        /// <summary>
        /// 显示提示 保存 不保存 取消
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool ShowTips(object obj = null)
        {
            // The result is only correct if the dialog callback has run before the return. If it
            // has not, false is returned.
            var isClose = false;
            dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters("text=" + Lang.label_save_reminder + "&msg=" + Lang.tip_save_reminder_warning + "&savetext=" + Lang.bt_go_save + "&canceltext=" + Lang.bt_do_not_save + "&reversal=1"), (dr) =>
            {
                // Yes ("go save") keeps the window open (false). Any other result, including
                // closing the prompt, returns true.
                if (dr.Result == ButtonResult.Yes)
                {
                    isClose = false;
                }
                else
                {
                    isClose = true;
                }
            });
            return isClose;
        }

        /// <summary>
        /// 换肤
        /// </summary>
        /// <param name="curTheme"></param>
        public void ChangedTheme(string curTheme)
        {
            ChangeTheme(curTheme);
            // The theme is applied to this application's resources first, then published so that
            // subscribers can follow.
            eventAggregator.GetEvent<ChangeThemeEvent>().Publish(curTheme);
        }

        /// <summary>
        /// 切换主题
        /// </summary>
        /// <param name="name"></param>
        private void ChangeTheme(string name)
        {
            var iterable = ThemeManager.AppThemes;
            // Picks the first merged dictionary whose Source contains "Theme" as the current
            // theme. It is removed before the new one is added, so only one theme dictionary stays
            // merged.
            ResourceDictionary themeResource = Application.Current.Resources.MergedDictionaries.Where(x => x.Source != null).ToList().FirstOrDefault(x => x.Source.ToString().Contains("Theme"));
            var resource = iterable.Where(x => x.Name == name).FirstOrDefault();

            Application.Current.Resources.MergedDictionaries.Remove(themeResource);
            Application.Current.Resources.MergedDictionaries.Add(resource.Resources);

        }


        public bool SaveTheme(string theme)
        {
            var ret = false;
            // Themes maps a theme name to a library color code. An unknown name shows a fail tip
            // and returns false.
            if (SettingHelper.Themes.TryGetValue(theme, out string libColor))
            {
                // Outside Chinese, codes "0" and "1" are refused with a warning dialog. It returns
                // false with no fail tip, and the server is not called.
                if (GlobalClass.Lang != Langs.zh)
                {
                    if (libColor == "0" || libColor == "1")
                    {
                        dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title={Lang.label_operate_reminder}&message={Lang.tip_change_skin_error}&text={Lang.bt_understand}"), o =>
                        {
                            return;
                        });
                        return ret;
                    }
                }


                PosThemeModel req = new PosThemeModel();
                req.token = GlobalClass.User.Token;
                req.operate = "200";
                GetThemeDataModel theme_data = new GetThemeDataModel()
                {
                    theme_type = libColor
                };
                // The server receives req_data as JSON of the form {"theme_type": libColor}.
                var reqStr = JsonConvert.SerializeObject(theme_data);
                req.req_data = reqStr;
                var resData = dataService.SetTheme(req);
                if (resData.Code == CodeType.Success)
                {
                    // Local config and the global current theme are updated only after the server
                    // accepts the change. This keeps them in step with the server.
                    ConfigHelper.WriteValue("Theme", theme);
                    GlobalClass.CurrentTheme = theme;

                    ChangedTheme(theme);
                    SetTopTips(IconTypes.success, Lang.tip_save_suc);
                    ret = true;
                }
                else
                {
                    SetTopTips(IconTypes.fail, Lang.tip_save_fail);
                }
            }
            else
            {
                SetTopTips(IconTypes.fail, Lang.tip_save_fail);
            }
            return ret;
        }

        #endregion

        #region 接口实现
        public string Title => "设置";

        /// <summary>
        /// 由对话框主机决定请求关闭对话框时是否可以关闭对话框
        /// </summary>
        /// <returns></returns>
        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// 对话框关闭前发生
        /// </summary>
        public void OnDialogClosed()
        {
        }

        /// <summary>
        /// 对话框打开后发生
        /// </summary>
        /// <param name="parameters"></param>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            // Copied from the global setting each time the dialog opens, so changes made while it
            // is closed show on the next open.
            SettingDialogModel.ShowReadCardUI = GlobalClass.ShowReadCardUI;
        }
        #endregion
    }
}
