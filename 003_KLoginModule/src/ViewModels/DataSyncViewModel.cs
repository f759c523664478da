/*
 * Drives the progress screen shown between entering credentials and opening the cashier.
 * Navigating here starts an animation timer and a background task. The task waits for the local
 * service, starts it and sends the login request. Heartbeat events and the login outcome update
 * the shared fields `_rate`, `_msg`, `_loginCompletedFlag` and `_hasUpgrade`. The timer moves the
 * progress bar toward those values. When the bar is full and login has completed with no upgrade
 * pending, it publishes `DataSyncSuccessEvent`. Login failures show dialogs that lead back to
 * `LoginView`. An offered upgrade can instead stop services, launch an updater and end the
 * process.
 */
using J.Core.Events;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.IniConfig;
using K.Core.Models;
using K.Core.Tools;
using K.Core.ViewModels;
using K.LoginModule.Models;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using NLog;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace K.LoginModule.ViewModels
{
    /// <summary>
    /// The state fields below are written from background tasks and the heartbeat handler, and read
    /// by the timer on the UI thread. No locking is used, so each field is a simple flag or value
    /// read on the next tick.
    /// </summary>
    public class DataSyncViewModel : BaseViewModel, INavigationAware
    {
        /// <summary>
        /// Ticks on the dispatcher thread and runs `AnimationStart`. It starts at 80 ms and drops
        /// to 10 ms once login completes.
        /// </summary>
        private readonly DispatcherTimer _animationTimer;
        private readonly IDataService _dataService;
        private readonly IDialogService _dialogService;
        private readonly ICardDeviceService _cardService;
        private readonly IRegionManager _regionManager;

        /// <summary>
        /// Lets only one `Upgrade` task run at a time. It is cleared when that task ends, on its
        /// failure paths, and in `OnNavigatedTo`.
        /// </summary>
        private bool _uploading;
        private string _account;
        private string _password;
        /// <summary>
        /// Set to true when `Login` begins with the service running. The timer's slow-start branch
        /// applies only while this is false.
        /// </summary>
        private bool _loginFlag;
        /// <summary>
        /// Set last in `LoinSuccess`. The timer cannot finish, and it forces `_rate` to 100, only
        /// after this becomes true.
        /// </summary>
        private bool _loginCompletedFlag;
        /// <summary>
        /// Target progress in percent (0–100). The timer compares it with `Percent * 100`. It is
        /// reset to 0 in `SyncStart` and set by heartbeats.
        /// </summary>
        private double _rate;
        private string _msg;
        /// <summary>
        /// While true, the timer will not publish success, so the screen stays up during an
        /// upgrade.
        /// </summary>
        private bool _hasUpgrade;
        /// <summary>
        /// Makes `LoadOtherSetting` run once. Nothing in this class clears it.
        /// </summary>
        private bool _isLoadingOtherSetting;
        private readonly WebSocketHelper _wsHelper;
        /// <summary>
        /// Ensures the timer interval is shortened only on the first tick after login completes.
        /// </summary>
        private bool _hasChangeAnimationTimer = false;

        /// <summary>登陆进度条数据</summary>
        private DataSyncModel _dataSyncModel;
        /// <summary>登陆进度条数据</summary>
        public DataSyncModel DataSyncModel
        {
            get { return _dataSyncModel; }
            set
            {
                // Skips the change notification when the same instance is assigned again.
                if (Equals(_dataSyncModel, value))
                {
                    return;
                }
                _dataSyncModel = value;
                OnPropertyChanged("DataSyncModel");
            }
        }


        //订阅的事件
        private readonly Dictionary<EventBase, SubscriptionToken> _eventDic = new Dictionary<EventBase, SubscriptionToken>();

        public DataSyncViewModel(J.Core.Ioc.IContainerExtension containerExtension, IDataService dataService) : base(containerExtension)
        {
            logger.Info("加载DataSyncViewModel");
            _dataService = dataService;
            _dialogService = containerExtension.Resolve<IDialogService>();
            _cardService = containerExtension.Resolve<ICardDeviceService>();
            _regionManager = containerExtension.Resolve<IRegionManager>();

            DataSyncModel = new DataSyncModel();

            // Each step adds 0.01 to `Percent`. At 80 ms, 100 single steps take about 8 seconds.
            // After login completes the 10 ms interval makes the same 100 steps take about 1
            // second.
            _animationTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(80) };
            _animationTimer.Tick += AnimationStart;

            // The helper's `CallBack` is later passed to `StartService` in `SyncStart`.
            _wsHelper = new WebSocketHelper(containerExtension);
            // Heartbeats are the source of `_rate` and `_msg` until login completes.
            var subscriptionToken1 = eventAggregator.GetEvent<HeartbeatEvent>().Subscribe(Heartbeat);
            _eventDic.Add(eventAggregator.GetEvent<HeartbeatEvent>(), subscriptionToken1);
        }

        /// <summary>心跳处理</summary>
        /// <param name="o"></param>
        private void Heartbeat(object o)
        {
            // Null payloads and payloads of any other type are ignored.
            if (o == null)
            {
                return;
            }
            if (o is HeartbeatDataModel heartbeat)
            {
                if (heartbeat != null)
                {
                    // Login rate and message are copied into the fields the timer follows, so
                    // heartbeats set where the bar is heading.
                    GlobalClass.HeartbeatData = heartbeat;
                    _rate = heartbeat.Login_Rate;
                    _msg = heartbeat.Login_Msg;

                    // A heartbeat carrying an upgrade file path starts `Upgrade`. Later heartbeats
                    // do not start a second run while `_uploading` is set.
                    if (!string.IsNullOrEmpty(GlobalClass.HeartbeatData?.Upgrade_file_path))
                    {
                        Upgrade();
                    }

                    DateHelper.Instance().Restart(heartbeat?.Now);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread from the finishing path of `AnimationStart`. Exceptions are logged
        /// and not rethrown, so a failing subscriber leaves the user on this screen.
        /// </summary>
        private void BackAsync()
        {
            try
            {
                CommHelper.GetStopwatch();

                logger.Info("同步完成");
                // `Invoke` runs synchronously. Subscribers of `DataSyncSuccessEvent` have run when
                // this call returns.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    logger.Info("BackAsync查找模块");
                    eventAggregator.GetEvent<DataSyncSuccessEvent>().Publish();
                    logger.Info("BackAsync发送事件");
                });
                logger.Info("加载收银模块耗时:" + CommHelper.GetStopwatch());
            }
            catch (Exception ex)
            {

                logger.Info("BackAsync异常:" + ex.Message + "---" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Advances `DataSyncModel.Percent` (0 to 1) in 0.01 steps toward `_rate / 100`. It also
        /// sets the message and decides when the sync screen is finished.
        /// </summary>
        private void AnimationStart(object sender, EventArgs e)
        {
            //加载本地数据成功
            if (!_loginFlag && _rate < 5 && DataSyncModel.Percent < 0.05)
            {
                DataSyncModel.Percent += 0.01;
                DataSyncModel.Msg = _msg;
                return;
            }

            // Follows the reported rate. With `_rate` 30 and `Percent` 0.25, 25 < 30, so the bar
            // steps to 0.26. At 30 it holds.
            if (DataSyncModel.Percent * 100 < _rate)
            {
                DataSyncModel.Percent += 0.01;

                // Passing 20 % triggers the one-time `LoadOtherSetting`.
                if (DataSyncModel.Percent > 0.2)
                {
                    LoadOtherSetting();
                }
            }

            // At rate 100 a second 0.01 step is added each tick, and the value is clamped to 1.
            // For example, 0.99 goes to 1.00 at the step above, then to 1.01 here, and is clamped
            // to 1 with the message switched back to `_msg`.
            if (_rate >= 100)
            {
                DataSyncModel.Msg = Lang.label_loadsetting;
                var percentResults = DataSyncModel.Percent += 0.01;
                if (percentResults >= 1)
                {
                    percentResults = 1;
                    DataSyncModel.Percent = percentResults;
                    DataSyncModel.Msg = _msg;
                }
                else
                {
                    DataSyncModel.Percent = percentResults;
                }
            }
            else
            {
                DataSyncModel.Msg = _msg;
            }

            // After login completes, the rate is forced to 100, so the bar fills even if
            // heartbeats reported less.
            if (_loginCompletedFlag)
            {
                if (!_hasChangeAnimationTimer)
                {
                    _animationTimer.Interval = TimeSpan.FromMilliseconds(10);
                    _hasChangeAnimationTimer = true;
                }

                _rate = 100;
            }

            // The timer is stopped first so the finish path runs once. `BackAsync` is queued
            // through a short background wait, so it runs after this tick has returned.
            if (DataSyncModel.Percent >= 1 && _loginCompletedFlag && !_hasUpgrade)
            {
                var times01 = CommHelper.GetStopwatch();
                _animationTimer.Stop();
                Task.Factory.StartNew(() =>
                {
                    Thread.Sleep(10);
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        var s1 = CommHelper.GetStopwatch();
                        logger.Info("InitSetting耗时" + s1);
                        BackAsync();
                        var times = CommHelper.GetStopwatch();
                        logger.Info("完成耗时" + times);
                    });
                });
            }
        }

        /// <summary>
        /// Polls every 200 ms on a background task until `GlobalClass.ServiceRun` is true and the
        /// helper exists. It then starts the data service, resets progress targets and logs in
        /// once. While the service never runs, polling continues.
        /// </summary>
        private void SyncStart()
        {
            Task.Factory.StartNew(() =>
            {
                while (true)
                {
                    if (GlobalClass.ServiceRun &&  _wsHelper!=null)
                    {
                        _dataService.StartService(GlobalClass.AvaliableProtEx, _wsHelper.CallBack);
                        // `Percent` is not reset, so with rate 0 the bar holds its value until a
                        // heartbeat raises the rate.
                        _rate = 0;
                        _msg = Lang.label_initinfo;
                        Login();
                        break;
                    }
                    Thread.Sleep(200);
                }
            });
        }

        /// <summary>加载其他设置</summary>
        private void LoadOtherSetting()
        {
            // One-shot guard. A second call after 20 % returns at once.
            if (_isLoadingOtherSetting)
            {
                return;
            }

            _isLoadingOtherSetting = true;

            logger.Info("开始加载其他设置");

            // Resolves `Speech` from the container at this point, on the UI thread, once progress
            // passes 0.2.
            var speech = containerExtension.Resolve<Speech>();

            logger.Info("加载其他设置完成");
        }

        /// <summary>
        /// Sends the login request on a background task and dispatches all dialogs back to the UI
        /// thread. Scene is "2" when `isOffline` is true and "1" otherwise, and `isLoginAuthFail`
        /// overrides it to "3". If the service is not running, it returns with `_loginFlag` false
        /// and sends nothing.
        /// </summary>
        private void Login(bool isOffline = false, bool isLoginAuthFail = false)
        {
            if (!GlobalClass.ServiceRun)
            {
                _loginFlag = false;
                return;
            }

            // Clearing the completed flag keeps the timer from finishing until this attempt
            // succeeds.
            _loginFlag = true;
            _loginCompletedFlag = false;
            Task.Factory.StartNew(() =>
            {
                var model = new K.Model.Requests.LoginModel
                {
                    Scene = isOffline ? "2" : "1",
                    Account = _account,
                    Password = _password,
                    Server_Type = ConfigHelper.ReadValue("ServerType"),
                    Server_Name = ConfigHelper.ReadValue("ServerAddress"),
                    Company_Code = ConfigHelper.ReadValue("Company"),
                    shop_admin_id = ConfigHelper.ReadValue("ShopAdmin"),
                    Branch_Code = ConfigHelper.ReadValue("Branch"),
                    Pos_Code = ConfigHelper.ReadValue("PosId"),
                    store_house_no = ConfigHelper.ReadValue("WarehouseNo"),
                    is_proxy = ConfigHelper.ReadValue("IsProxy"),
                    is_practice = ResoucesHelper.IsPracticeModel() ? "1" : "0",
                    erp_no = ConfigHelper.ReadValue("ErpNo"),
                    is_new_ui = GlobalClass.IsNewUI ? "1" : "0",
                    theme_type = SettingHelper.ThemeType,
                };

                // Used by the retry after the code-211 prompt. It replaces the scene chosen from
                // `isOffline`.
                if (isLoginAuthFail)
                {
                    model.Scene = "3";
                }

                OperateModeEnum operateMode;
                // Sends the enum's integer value when the stored text parses. `Enum.TryParse`
                // accepts a member name or a numeric string. An unparsable value leaves
                // `operation_mode` unset.
                if (Enum.TryParse(ConfigHelper.ReadValue("OperateMode"), out operateMode))
                {
                    model.operation_mode = ((int)operateMode).ToString();
                }

                // A share setting with an id takes precedence: its id is sent and `operation_mode`
                // is cleared. The theme comes from the share setting, then from its common
                // setting. Otherwise `SettingHelper.ThemeType` stays.
                if (SettingHelper.HasShareSetting())
                {
                    var shareSetting = SettingHelper.ShareSetting;
                    if (shareSetting is not null && !string.IsNullOrEmpty(shareSetting.id))
                    {
                        model.share_setting_id = shareSetting.id;
                        model.operation_mode = "";
                        if (!string.IsNullOrEmpty(shareSetting.theme_type))
                        {
                            model.theme_type = shareSetting.theme_type;
                        }
                        else
                        {
                            //兼容老数据 原来的配置没有主题
                            var common = SettingHelper.GetCommonSetting(shareSetting.front_common_setting);
                            if (!string.IsNullOrEmpty(common?.theme))
                            {
                                model.theme_type = common.theme;
                            }
                        }
                    }
                }

                // Blocking call on this background task. The practice-restart flag is cleared
                // whatever the result is.
                var result = _dataService.UserLogin(model);
                InitPracticeRestartVal();
                // On success the version check runs before `LoinSuccess`. Any exception it throws,
                // including a version mismatch, shows `FailDialog` and returns to `LoginView` with
                // `error=1` and the account.
                if (result?.Code == CodeType.Success)
                {
                    try
                    {
                        string token = result.Data?.User?.Token;
                        VersionValid(token);
                    }
                    catch (Exception e)
                    {
                        Application.Current.Dispatcher.Invoke(() =>
                        {
                            _dialogService.ShowDialog("FailDialog", new DialogParameters($"title=登录失败&message={e.Message}"), o =>
                            {
                                // `ResetEvent` is published only when `CommHelper.GetServer()`
                                // returns false.
                                if (!CommHelper.GetServer())
                                {
                                    eventAggregator.GetEvent<ResetEvent>().Publish("");
                                }
                                _regionManager.RequestNavigate("MainViewRegion", "LoginView", new NavigationParameters("error=1") { { "user", _account } });
                            });
                        });
                        return;
                    }

                    LoinSuccess(result);
                }
                else if (result?.Code == CodeType.CannotNetModeWhenOfflineEnabled && !isOffline)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        _dialogService.ShowDialog("WarningDialog", new DialogParameters($"title={Lang.label_login_fail}&message={result.Message}&errormessage={result?.detail_message}"), o =>
                        {
                            if (o.Result == ButtonResult.Yes)
                            {
                                Login(true);
                            }
                            else
                            {
                                _regionManager.RequestNavigate("MainViewRegion", "LoginView");
                            }
                        });
                    });
                }
                else if (result?.Code == (CodeType)211 && !isLoginAuthFail)
                {
                    var title = result.Data?.title;
                    if (string.IsNullOrEmpty(title))
                    {
                        title = Lang.label_login_fail;
                    }
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        _dialogService.ShowDialog("WarningDialog", new DialogParameters($"title={title}&message={result.Message}&errormessage={result?.detail_message}"), o =>
                        {
                            if (o.Result == ButtonResult.Yes)
                            {
                                Login(true, true);
                            }
                            else
                            {
                                _regionManager.RequestNavigate("MainViewRegion", "LoginView");
                            }
                        });
                    });
                }
                else
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        string title = string.IsNullOrWhiteSpace(result?.Data?.title) ? Lang.label_login_fail : result?.Data?.title;
                        _dialogService.ShowDialog("FailDialog", new DialogParameters($"title={title}&message={result?.Message}&errormessage={result?.detail_message}"), o =>
                        {
                            if (!CommHelper.GetServer())
                            {
                                eventAggregator.GetEvent<ResetEvent>().Publish("");
                            }
                            _regionManager.RequestNavigate("MainViewRegion", "LoginView", new NavigationParameters("error=1") { { "user", _account } });
                        });
                    });
                }
            });
        }

        /// <summary>
        /// Runs on the login background task. It records the session and starts the follow-up
        /// loads. `_loginCompletedFlag` is set last, so the timer can finish only after every
        /// synchronous step here returns.
        /// </summary>
        private void LoinSuccess(Response<LoginDataModel> result)
        {
            logger.Info($"开始CheckDeviceID：当前进度条的值{DataSyncModel.Percent}");

            CheckDeviceId();
            TaskExHelper.Run(() =>
            {
                NlogHelper.JudgmentLogFileIsMove();

                //删除指定天数的日志
                if (int.TryParse(result.Data?.log_save_days, out int days))
                {
                    NlogHelper.DeleteOldLogs(days);
                }
            }, null);

            // The config file is backed up before the `WriteValue` calls below change it.
            ConfigHelper.CopyConfigFile(ConfigHelper.exeConfigFilePath, ConfigHelper.backupFilePath);

            ConfigHelper.WriteValue("ErpNo", result.Data.User.erp_no);
            ConfigHelper.WriteValue("ErpName", result.Data.User.erp_name);
            GlobalClass.UserId = _account;
            GlobalClass.User = result.Data.User;
            GlobalClass.Company_No = result.Data.company_no;
            GlobalClass.NfcVersion = result.Data.version;
            GlobalClass.CurrencySymbol = result?.Data?.currency_symbol?.Trim();
            // The symbol is trimmed first, so a whitespace-only value also falls back to the
            // default.
            if (string.IsNullOrEmpty(GlobalClass.CurrencySymbol))
            {
                GlobalClass.CurrencySymbol = "¥";
            }
            GlobalClass.StorehouseShow = $"{result.Data.User.store_house_no}{result.Data.User.store_house_name}";
            GlobalClass.Debug = result.Data.debug;
            GlobalClass.Config = result.Data.Config;
            GlobalClass.Power = result.Data.Power;
            GlobalClass.Funcs = result.Data.Funcs;
            GlobalClass.Setting = result.Data.Setting;
            // These flags are true only for the exact string "1". Any other value, including null,
            // gives false.
            GlobalClass.IsShowProxy = result.Data.Config.is_proxy_show == "1";
            GlobalClass.TakeoutBallShow = result.Data.Config.is_takeout == "1";
            GlobalClass.TakeoutBallWillShow = result.Data.Config.is_takeout == "1";
            GlobalClass.Is_Show_Practice_Title = result?.Data?.Is_Show_Practice_Title;
            GlobalClass.IsCashAnimation = GlobalClass.Config?.is_cashier_animation == "1";
            GlobalClass.IsVipPayFirst = result.Data.Config.is_vip_pay_first;
            GlobalClass.Is_Recharge_Must_Vip = result.Data?.is_recharge_must_vip == "1";
            GlobalClass.PosVipType = result?.Data?.pos_vip_type;
            GlobalClass.VipFastPayKey = result.Data.pos_pay_vip_fast_key;
            GlobalClass.IsVipFastPay = result.Data.pos_pay_vip_fast == "1";
            GlobalClass.IsPresetItemKeyboard = result?.Data?.Config?.is_preset_item_keyboard == "1";
            GlobalClass.IcCardMode = result?.Data?.ic_card_mode == "1";
            GlobalClass.IsRefundDefaultPay = result?.Data?.is_refund_default_pay == "1";
            GlobalClass.IsSupportCustomPay = result?.Data?.Config?.is_support_custom_pay == "1";

            ConfigHelper.WriteValue("WarehouseNo", result.Data.User.store_house_no);
            // A valid mode is stored globally and written back to config. An empty or unparsable
            // mode falls back to `MixedMode` without writing config.
            if (!string.IsNullOrEmpty(result?.Data?.Setting.operation_mode) && Enum.TryParse(result?.Data?.Setting.operation_mode, out OperateModeEnum operateMode))
            {
                GlobalClass.OperateMode = operateMode;
                ConfigHelper.WriteValue("OperateMode", GlobalClass.OperateMode.ToString());
            }
            else
            {
                //默认桌台
                GlobalClass.OperateMode = OperateModeEnum.MixedMode;
            }
            GlobalClass.IsShowPriceTag = (result.Data.is_show_price_tag_setting == "1");

            // The IC card password is fetched only when the config lacks one. A failed response
            // stores its message in `pos_card_pwd_error_msg`. Exceptions are logged so login
            // continues.
            if (string.IsNullOrEmpty(GlobalClass.Config?.Pos_Card_Pwd))
            {
                try
                {
                    //获取IC卡初始密码
                    var icMsg = _dataService.GetIcCardPassword(GlobalClass.User.Token);
                    if (icMsg != null && icMsg.Code == CodeType.Success)
                    {
                        GlobalClass.Config.Pos_Card_Pwd = icMsg?.Data.pos_card_pwd;
                        GlobalClass.User.Card_Erp_Type = icMsg?.Data.card_erp_type;
                        GlobalClass.User.Card_Erp_Type_Actuality = icMsg?.Data.card_erp_type_actuality;
                    }
                    else
                    {
                        GlobalClass.Config.pos_card_pwd_error_msg = icMsg?.Message;
                        logger.Info($"获取IC卡初始密码失败，错误信息：{icMsg?.Message}");
                    }
                }
                catch (Exception ex)
                {
                    logger.Info($"获取IC卡初始密码错误信息：{ex.Message}");
                }
            }

            // Stored as the text of a bool, "True" or "False".
            ResoucesHelper.SetPracticeVal((result?.Data.Is_Practice == "1").ToString());
            //更新
            if (!string.IsNullOrEmpty(result.Data?.now))
            {
                Upgrade();
            }

            //加载快捷键
            LoadSetting();

            // The timer reads this on its next tick, forces the rate to 100 and speeds up.
            _loginCompletedFlag = true;
        }

        /// <summary>
        /// Writes the MAC address under the HKCU device key only when no value is stored yet, so
        /// the first stored value is kept afterwards. Registry errors are logged and do not stop
        /// login.
        /// </summary>
        private void CheckDeviceId()
        {
            try
            {
                var registryHelper = new RegistryHelper();
                var val = registryHelper.GetValue(RegistryHelper.KeyType.HKCU, GlobalClass.RegistryDeviceIdKey, GlobalClass.RegistryDeviceName);
                //如果设备ID已存在，跳过检查
                if (!string.IsNullOrEmpty(val))
                {
                    return;
                }
                var macAddress = GlobalClass.MAC;
                registryHelper.SetValue(RegistryHelper.KeyType.HKCU, GlobalClass.RegistryDeviceIdKey, GlobalClass.RegistryDeviceName, macAddress);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "读写注册表错误");
            }
        }

        /// <summary>
        /// Runs the upgrade check on a background task. When an upgrade file is offered and
        /// `IniHelper.ReadUpgradeState` returns true, it prepares the updater, shuts everything
        /// down and exits. When that call returns false with state text, the text is reported
        /// through `Alram`. A failed upgrade response reports the stored state with a failure
        /// prefix. The final writes clear the flag for the next call.
        /// </summary>
        private void Upgrade()
        {
            if (_uploading)
            {
                return;
            }
            _uploading = true;
            Task.Factory.StartNew(() =>
            {
                var upgradeResult = _dataService.Upgrade("0");
                if (upgradeResult != null && upgradeResult.Code == CodeType.Success)
                {
                    if (!string.IsNullOrEmpty(upgradeResult.Data?.upgrade_file))
                    {
                        var upgradeState = string.Empty;
                        if (IniHelper.ReadUpgradeState(out upgradeState))
                        {
                            // Holds the progress bar short of success while the upgrade is
                            // prepared.
                            _hasUpgrade = true;
                            try
                            {
                                var upgradefile = GetNewestUpdateExe(upgradeResult.Data?.upgrade_file);
                                // Each early return clears both flags so the bar can finish
                                // normally. It skips the `IniHelper.Write("0", "")` at the end of
                                // the task.
                                if (string.IsNullOrEmpty(upgradefile))
                                {
                                    logger?.Info($"当前获取到的升级文件为空");
                                    _hasUpgrade = false;
                                    _uploading = false;
                                    return;
                                }
                                string updateExePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, upgradefile);
                                if (!File.Exists(updateExePath))
                                {
                                    logger?.Info($"当前目录下升级文件不存在,升级文件路径：{updateExePath}");
                                    _hasUpgrade = false;
                                    _uploading = false;
                                    return;
                                }

                                _dataService.UserStop();
                                var destPath01 = upgradeResult.Data?.upgrade_file;
                                var workingDirectory = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
                                // Removes the working directory from the file path, after turning
                                // backslashes into slashes and lowercasing the directory. For
                                // example, base `C:\App\` becomes `c:/app/`, and
                                // `c:/app/pkg/x.zip` becomes `pkg/x.zip`. `Replace` is
                                // case-sensitive, so a path in another form stays unchanged.
                                destPath01 = destPath01.Replace(workingDirectory.Replace("\\", "/").ToLower(), "");
                                string processName = "K.WindowShell.exe";
                                // Updater arguments: the quoted relative path, the current
                                // version, then the process name.
                                string args = $"\"{destPath01}\" {VersionManager.Version} {processName}";

                                // Shutdown runs on the UI thread: it writes the upgrade state,
                                // stops card and server processes, ends the three device
                                // processes, starts the updater and exits. `Environment.Exit(0)`
                                // ends the process, so nothing after this returns.
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    IniHelper.Write("1", "");
                                    StopServer();
                                    CommHelper.KillServer();
                                    CloseDevice("TelsaTiaP");
                                    CloseDevice("TelsaTiaC");
                                    CloseDevice("TelsaTiaD");
                                    Process.Start(updateExePath, args);
                                    Environment.Exit(0);
                                });
                            }
                            catch (Exception)
                            {
                                _hasUpgrade = false;
                                _uploading = false;
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(upgradeState))
                            {
                                _dataService.Alram(GlobalClass.User.Token, upgradeState);
                            }
                        }
                    }
                }
                else
                {
                    var upgradeState = string.Empty;
                    if (IniHelper.ReadUpgradeState(out upgradeState) && !string.IsNullOrEmpty(upgradeState))
                    {
                        _dataService.Alram(GlobalClass.User.Token, "升级失败：" + upgradeState);
                    }
                }
                IniHelper.Write("0", "");
                _uploading = false;
            });
        }

        /// <summary>
        /// Copies the upgrade package with `UpgradeTool` and shows the copy outcome in the progress
        /// message. It returns `FindNewestUpdateExe`, which is called whether or not the copy
        /// succeeded.
        /// </summary>
        private string GetNewestUpdateExe(string updatefile)
        {
            DataSyncModel.Percent = 50;
            DataSyncModel.Msg = Lang.label_updatepacking;
            var upgradeHelper = new UpgradeTool(updatefile, "");
            upgradeHelper.OnSendMessage = (msg) =>
            {
                if (!string.IsNullOrEmpty(msg))
                {
                    logger?.Info(msg);
                }
            };
            var copyResult = upgradeHelper.CopyUpgradeFile();
            DataSyncModel.Percent = 100;
            if (copyResult)
            {
                DataSyncModel.Msg = Lang.label_copyupdatesuccessful;
            }
            else
            {
                DataSyncModel.Msg = Lang.label_copyupdateerror;
            }
            logger?.Info(DataSyncModel.Msg);
            return upgradeHelper.FindNewestUpdateExe();
        }

        /// <summary>
        /// Kills every process with the given name. The first exception is logged and ends the
        /// loop, so later processes in the list are left running.
        /// </summary>
        private void CloseDevice(string exeName)
        {
            try
            {
                var telsaTiaPList = Process.GetProcessesByName(exeName);
                if (telsaTiaPList != null && telsaTiaPList.Length != 0)
                {
                    foreach (var pro in telsaTiaPList)
                    {
                        pro.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                logger?.Info("结束" + exeName + "进程失败:" + ex.Message);
            }
        }

        /// <summary>
        /// Stops the same card-reader process that `StartCommonIcService` restarts.
        /// </summary>
        private void StopServer()
        {
            CommHelper.KillProcess("km_readcard");
        }

        /// <summary>加载快捷键</summary>
        private void LoadQuickKey()
        {
            logger.Info("开始LoadQuickKey");
            var hotKeyLoginRequestModel = new HotKeyRequestModel();
            hotKeyLoginRequestModel.token = GlobalClass.User.Token;
            var hotKeyFuncResults = _dataService.GetHotkey(hotKeyLoginRequestModel);
            if (hotKeyFuncResults != null && hotKeyFuncResults.Code == CodeType.Success)
            {
                logger.Info("开始更新系统快捷键");
                QuickKeyManager.Instance.UpdateQuickKey(hotKeyFuncResults.Data);
                logger.Info("更新系统快捷键结束");
            }
            else
            {
                logger?.Info($"获取快捷键数据失败:{hotKeyFuncResults?.Message}");
            }
        }

        /// <summary>加载各种配置</summary>
        private void LoadSetting()
        {
            logger.Info($"开始LoadQuickKey：当前进度条的值{DataSyncModel.Percent}");
            LoadQuickKey();

            Task.Factory.StartNew(() =>
            {
                logger.Info($"开始LoadWorkspaceQuickKey：当前进度条的值{DataSyncModel.Percent}");
                LoadWorkspaceQuickKey();
                logger.Info($"开始LoadCardSetting：当前进度条的值{DataSyncModel.Percent}");
                LoadCardSetting();
                logger.Info($"开始GetCashierData：当前进度条的值{DataSyncModel.Percent}");
                GetCashierData();
            });
        }

        /// <summary>加载工作台快捷键</summary>
        private void LoadWorkspaceQuickKey()
        {
            // Starts yet another task, so `LoadCardSetting` does not wait for the workspace keys.
            Task.Factory.StartNew(() =>
            {
                var workplaceQuickKeyResult = _dataService.GetWorkplaceHotkey(GlobalClass.User.Token);
                if (workplaceQuickKeyResult != null && workplaceQuickKeyResult.Code == CodeType.Success)
                {
                    GlobalClass.WorkhotkeyListData = workplaceQuickKeyResult?.Data;
                    HotKeyFuncsModel model = new HotKeyFuncsModel();
                    model.Functions = workplaceQuickKeyResult?.Data;
                    QuickKeyManager.Instance.UpdateWorkspaceQuickKey(model);
                }
                else
                {
                    logger?.Info($"获取工作台快捷键数据失败:{workplaceQuickKeyResult?.Message}");
                }
            });
        }

        /// <summary>
        /// Stores the cart result as returned, including null.
        /// </summary>
        private void GetCashierData()
        {
            logger.Info("开始GetCashierData");
            GlobalClass.CasherInitData = _dataService.OrderCart(GlobalClass.User.Token);
            logger.Info($"结束GetCashierData,当前的进度条值：{DataSyncModel.Percent}");
        }

        /// <summary>加载ic卡设置</summary>
        private void LoadCardSetting()
        {
            try
            {
                if (!GlobalClass.ShowReadCardUI)
                {
                    return;
                }
                string CscSupCK = IniCardConfig.ReadCardValueByKey("CscSupCK", "");
                string CscSup = IniCardConfig.ReadCardValueByKey("CscSup", "");
                var cardDic = new Dictionary<string, string>();
                bool hasSetting = true;

                if ((string.IsNullOrEmpty(CscSupCK) || CscSupCK == "无") && (string.IsNullOrEmpty(CscSup) || CscSup == "无"))
                {
                    var cardSettingModel = GlobalClass.Setting?.Card;
                    if (cardSettingModel == null || (string.IsNullOrEmpty(cardSettingModel.CscSup) && string.IsNullOrEmpty(cardSettingModel.CscSupCK)))
                    {
                        hasSetting = false;
                    }
                    else
                    {
                        var cardType = IniCardConfig.GetCardTypeByIniType(cardSettingModel.CardType);

                        cardDic.Add("CscSup", cardSettingModel.CscSup);
                        cardDic.Add("CscM1sector", cardSettingModel.CscM1sector.ToString());
                        cardDic.Add("CscCom", cardSettingModel.CscCom);
                        cardDic.Add("CscSupCK", cardSettingModel.CscSupCK);
                        cardDic.Add("CscComCK", cardSettingModel.CscComCK);
                        cardDic.Add("CscHeader", cardSettingModel.CscHeader);
                        cardDic.Add("CscFooter", cardSettingModel.CscFooter);
                        cardDic.Add("CscRemovelen", cardSettingModel.CscRemovelen);
                    }
                }
                else
                {
                    logger?.Info($"ini文件的卡配置，卡型号：{CscSupCK}");
                }

                // Device startup runs in the background. It restarts the reader helper, then calls
                // init, open and `OpenAfter`. The `OpenAfter` result sets both `HasCard` and
                // `IsContinueReadCard`.
                Task.Factory.StartNew(() =>
                {
                    if (hasSetting)
                    {
                        StartCommonIcService();
                        _cardService.Init(cardDic);
                        _cardService.Open();
                        // 读卡器已打开：各界面显示读卡并持续读卡
                        GlobalClass.HasCard = GlobalClass.IsContinueReadCard = _cardService.OpenAfter();
                    }
                });
            }
            catch (Exception ex)
            {
                logger?.Info($"LoadCardSetting方法错误:{ex.Message}");
            }
        }

        /// <summary>
        /// Kills any running reader helper before starting the copy under `ICService` in the base
        /// directory, so only one instance runs. Start failures are logged.
        /// </summary>
        private void StartCommonIcService()
        {
            try
            {
                CommHelper.KillProcess("km_readcard");
                var iccardFile = "ICService\\km_readcard.exe";
                var comiccardFile = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, iccardFile);
                logger.Info($"启动读卡器工具:{comiccardFile}");
                Process.Start(comiccardFile);
                logger.Info($"启动读卡器工具完成");
            }
            catch (Exception ex)
            {
                logger?.Info($"启动IC通用工具失败:{ex.Message}");
            }
        }

        /// <summary>初始化练习重启的值</summary>
        private void InitPracticeRestartVal()
        {
            GlobalClass.IsPracticeRestart = false;
        }

        /// <summary>
        /// The timer starts before `SyncStart`, so the bar moves while the service is awaited. The
        /// password is also kept in `GlobalClass`. The upgrade flags are reset for this visit.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            _account = navigationContext.Parameters.GetValue<string>("account");
            _password = navigationContext.Parameters.GetValue<string>("password");
            GlobalClass.Password = _password;
            _hasUpgrade = false;
            _uploading = false;
            _animationTimer.Start();
            SyncStart();
        }

        /// <summary>
        /// Returning false means this instance is not reported as a reusable navigation target.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        /// <summary>
        /// Unsubscribes each stored event once and clears the dictionary, so a repeated call does
        /// nothing.
        /// </summary>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
            if (_eventDic != null && _eventDic.Count > 0)
            {
                foreach (var item in _eventDic)
                {
                    item.Key.Unsubscribe(item.Value);
                }
                _eventDic.Clear();
            }
        }

        //校验线上线下版本一致性
        private void VersionValid(string token)
        {
            #region 本地测试，跳过版本验证
            if (ConfigHelper.ReadValue("Test") == "1")
            {
                return;
            }
            #endregion

            #region 接口
            HouseListModel houseListModel = new HouseListModel
            {
                token = token,
                scene = "0"
            };
            var result = _dataService.About(houseListModel);
            if (result.Code != CodeType.Success)
            {
                return;
            }
            #endregion

            var serve_version = result.Data.serve_version;
            var local_version = VersionManager.Version;
            var serve_versionList = serve_version.Split('.').ToList();
            var local_versionList = local_version.Split('.').ToList();
            if (serve_versionList.Count > 3 && local_versionList.Count > 3)
            {
                var serverVersion = string.Join(".", serve_versionList.Take(3));
                var localVersion = string.Join(".", local_versionList.Take(3));
                if (serverVersion != localVersion)
                {
                    throw new Exception("内核服务版本不匹配,请检查程序是否完整");
                }
            }
            else
            {
                throw new Exception("内核服务版本不匹配,请检查程序是否完整");
            }
        }
    }
}
