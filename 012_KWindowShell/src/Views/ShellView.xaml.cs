/*
 * Hosts the main shell window of the point-of-sale application and drives its start-up and restart
 * flow. The constructor resolves services from the container and subscribes to reset,
 * practice-mode and exit messages. On load, the window applies the theme and calls Init, which
 * starts the local data service on a background task while the UI thread loads either the
 * system-init module or the login module, depending on whether a PosId is configured. Starting the
 * service builds a device fingerprint from CPU, BIOS and MAC values hashed with MD5, chooses a
 * port and sends these through dataService.UserRun. Static GlobalClass fields carry the device
 * identity, port and service state between these steps.
 */
using J.Core.Events;
using J.Core.Ioc;
using J.Core.Modularity;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.Controls;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Tools;
using K.Core;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.Extensions;
using K.Core.Tools;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Mapster;
using Newtonsoft.Json.Linq;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Threading;
using IContainerProvider = J.Core.Ioc.IContainerProvider;
using Lang = K.Controls.Properties.Lang;

namespace K.WindowShell.Views
{
    /// <summary>
    /// ShellView.xaml 的交互逻辑
    /// </summary>
    public partial class ShellView : Window
    {
        public ShellView(IContainerExtension containerExtension)
        {
            InitializeComponent();

            this.containerExtension = containerExtension;

            this.eventAggregator = containerExtension.Resolve<IEventAggregator>();
            this.moduleManager = containerExtension.Resolve<IModuleManager>();
            this.dataService = containerExtension.Resolve<K.Service.IDataService>();
            this.dialogService = containerExtension.Resolve<IDialogService>();
            this.cardService = containerExtension.Resolve<ICardDeviceService>();
            this.logger = containerExtension.Resolve<ILogger>();
            this.voiceService = containerExtension.Resolve<K.Service.IVoiceService>();
            // TaskerView is shown in place of the shell while the shell is minimised (see
            // OnStateChanged). Its callback maximises the main window again.
            this.show = new TaskerView(() =>
            {
                Application.Current.MainWindow.WindowState = WindowState.Maximized;
            }, containerExtension);

            // Reset messages carry the new login string. The practice border is refreshed first,
            // then Reset stores the credentials and, unless a slider restart is flagged, restarts
            // the service and reloads modules.
            eventAggregator.GetEvent<K.Core.Events.ResetEvent>().Subscribe(s =>
            {
                //设置练习模式装饰组件可见性 
                SetPracticeBorderVisible();
                Reset(s);
            });
            eventAggregator.GetEvent<K.Core.Events.ChangePracticeEvent>().Subscribe(() =>
            {
                //设置练习模式装饰组件可见性 
                SetPracticeBorderVisible();
            });

            #region 退出事件
            eventAggregator.GetEvent<K.Core.Events.ExitEvent>().Subscribe(str =>
            {
                // Marshalled to the UI dispatcher because the dialog, window closing and module
                // loading below must run there, whatever thread published the event.
                Application.Current.Dispatcher.BeginInvoke((Action)(() =>
                {

                    // The payload has the form "title#message". For example, "Error#Link lost"
                    // gives the title Error and the message Link lost, while a string with no '#'
                    // splits into one part and is ignored.
                    string[] s = str.Split('#');
                    if (s.Length <= 1)
                    {
                        return;
                    }
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={s[0]}&EnterKeyText=Esc&message={s[1]}&text={Lang.label_exit_app}"), dr =>
                    {
                        // Runs when the dialog is dismissed. Helper processes and the local
                        // service are stopped first, then the shell either reinitialises in place
                        // or relaunches itself.
                        GlobalClass.IsReStart = true;
                        
                        CommHelper.KillProcess("km_readcard");
                        dataService.UserStop();
                        TaskEx.Delay(200).Wait();
                        CommHelper.KillServer();
                        CommHelper.KillProcess("TelsaTiaP");
                        CommHelper.KillProcess("TelsaTiaC");
                        CommHelper.KillProcess("TelsaTiaD");
                        // If the owned dialogs close without an exception, Init(true) restarts the
                        // service and the first module inside this process. Otherwise a new copy
                        // of the executable is started and this process exits with code 0.
                        if (CloseOwnedWindows())
                        {
                            Init(true);
                        }
                        else
                        {
                            Process p = new Process();
                            p.StartInfo.FileName = AppDomain.CurrentDomain.BaseDirectory + "K.WindowShell.exe";
                            p.StartInfo.UseShellExecute = false;
                            p.Start();
                            Environment.Exit(0);
                        }
                    });
                }));
            });
            #endregion

            //初始化配置映射
            TypeAdapterConfig.GlobalSettings.Default.NameMatchingStrategy(NameMatchingStrategy.IgnoreCase);
        }

        /// <summary>
        /// 设置练习模式边框
        /// </summary>
        private void SetPracticeBorderVisible()
        {
            // Shows the practice-mode border only while the resource helper reports practice mode,
            // and collapses it otherwise.
            if (ResoucesHelper.IsPracticeModel())
            {
                canvasBorder.Visibility = Visibility.Visible;
            }
            else
            {
                canvasBorder.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 关闭服务相关窗口
        /// </summary>
        /// <returns></returns>
        private bool CloseOwnedWindows()
        {
            try
            {
                // Only owned windows that are DialogWindow instances are closed, and other owned
                // windows stay open. A null or empty list still returns true.
                var moduleList = Application.Current?.MainWindow.OwnedWindows;
                if (moduleList != null && moduleList.Count > 0)
                {
                    foreach (Window w in moduleList)
                    {
                        if (w is DialogWindow dialog)
                            dialog.Close();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                // Returning false makes the exit handler fall back to relaunching the executable.
                logger?.Info("关闭窗体失败:" + ex.Message);
                return false;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Applies AutoControl and the configured theme before Init requests the first module.
            // The handlers for initialisation success and data-sync success are subscribed after
            // Init has returned.
            AutoControl.Apply(control);
            GlobalClass.CurrentTheme = ConfigHelper.ReadValue("Theme");
            ChangeTheme(GlobalClass.CurrentTheme);
            logger.Info("test1");
            Init();
            logger.Info("testend");
            eventAggregator.GetEvent<SystemInitSuccessEvent>().Subscribe(SystemInitSuccess);
            eventAggregator.GetEvent<DataSyncSuccessEvent>().Subscribe(DataSyncSuccess);

            CrackerHelper.Cracker(30);

            //语音进程启动判断
            string launch_voice = ConfigHelper.ReadValue("IsLaunchVoice");
            // IsLaunchVoice is only acted on when it is set. The value "1" launches the voice
            // process, and any other non-blank value passes false.
            if (!string.IsNullOrWhiteSpace(launch_voice))
            {
                bool bl_launch = launch_voice.Equals("1") ? true : false;
                voiceService.Launch(bl_launch);
            }

            // Closing the splash fires its Closed handler, which activates this window once the
            // dispatcher is idle.
            Program.preLoading.Close();

        }

        #region 窗口消息复写

        /// <summary>
        /// 引起Activated事件发生
        /// </summary>
        /// <param name="e"></param>
        protected override void OnActivated(EventArgs e)
        {
            // Within this class the shared IsActive flag is only ever set to true, on each
            // activation.
            GlobalClass.IsActive = true;
            base.OnActivated(e);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Closing the shell ends the whole process, which also stops background tasks and any
            // other windows.
            Environment.Exit(0);
        }

        protected override void OnStateChanged(EventArgs e)
        {
            // Minimising swaps the shell for the tasker window.
            if (WindowState == WindowState.Minimized)
            {
                if (show != null)
                {
                    show.Show();
                }
            }
            else
            {
                // Any other state hides the tasker window. After a 100 ms pause on a worker task,
                // the main window is activated on the UI dispatcher.
                show.Hide();
                Task.Factory.StartNew(() =>
                {
                    TaskEx.Delay(100).Wait();
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        Application.Current.MainWindow.Activate();
                    });
                    
                });
            }
        }
        #endregion

        /// <summary>
        /// Kept so DataSyncSuccess can resolve the region manager later.
        /// </summary>
        private IContainerExtension containerExtension;
        private readonly IEventAggregator eventAggregator;
        private readonly IModuleManager moduleManager;
        private readonly K.Service.IDataService dataService;
        private ICardDeviceService cardService;
        private ILogger logger;

        private readonly IDialogService dialogService;
        /// <summary>
        /// The tasker window created in the constructor and toggled by OnStateChanged.
        /// </summary>
        private Window show;

        private IVoiceService voiceService;

        private void Reset(string str)
        {
            if (!string.IsNullOrEmpty(str))
            {
                // When the split yields more than two parts, the first is saved as User and the
                // third as Pwd, and the second is not stored. For example, parts "u", "x" and "p"
                // give User=u and Pwd=p. A string that does not split that far is saved whole as
                // User.
                var arr = CommHelper.Split(str, "#`");
                if (arr.Length > 2)
                {
                    ConfigHelper.WriteValue("User", arr[0]);
                    ConfigHelper.WriteValue("Pwd", arr[2]);
                }
                else
                {
                    ConfigHelper.WriteValue("User", str);
                }
            }
            else
            {
                // An empty or null string clears both stored credentials.
                ConfigHelper.WriteValue("User", "");
                ConfigHelper.WriteValue("Pwd", "");
            }
            // A slider-triggered restart only updates the stored credentials and skips ResetInfo,
            // so the service and modules are not restarted here.
            if (!GlobalClass.IsSliderReStart)
            {
                ResetInfo();
            }
        }

        /// <summary>
        /// 初始化用户信息，等同开机时执行
        /// </summary>
        /// <param name="_isReset">是否是重设参数触发该方法</param>
        private void InitUserInfo(bool _isReset = false)
        {
            try
            {
                // pub_path already begins with the absolute base directory, so Path.Combine
                // returns pub_path unchanged and realPath equals pub_path.
                var pub_path = AppDomain.CurrentDomain.BaseDirectory + ConfigHelper.ReadValue("DbPath");
                var server_path = ConfigHelper.ReadValue("ServerPath");
                var realPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, pub_path);

                // Payload for UserRun. Fixed product fields are filled here, and device, network,
                // screen and configuration fields are filled below.
                RunModel _model = new RunModel
                {
                    Product_Id = "Retail-Windows",
                    Product_Name = "零售Windows版",
                    Product_Version = VersionManager.Version,
                    Host_Name = CommHelper.GetMachineName()
                };

                logger.Info($"获取设备名称结束");
                //获取CPU序列号
                GetCpuSerialNumber(_isReset);
                GetBiosSerialNumber(_isReset);
                // A nonzero parsed AvaliableProtEx wins. A value of "abc" or "0" parses to 0, so
                // the code looks for the first available port from 20000 instead, and a result of
                // -1 falls back to 9090.
                if (!string.IsNullOrEmpty(ConfigHelper.ReadValue("AvaliableProtEx")))
                {
                    int tmpPort = 0;
                    Int32.TryParse(ConfigHelper.ReadValue("AvaliableProtEx"), out tmpPort);
                    if (tmpPort != 0)
                    {
                        GlobalClass.AvaliableProtEx = tmpPort;
                    }
                    else
                    {
                        tmpPort = CommHelper.GetFirstAvailablePort(20000);
                        if (tmpPort == -1)
                        {
                            tmpPort = 9090;
                        }
                        GlobalClass.AvaliableProtEx = tmpPort;
                    }
                }
                else
                {
                    var tmpPort = CommHelper.GetFirstAvailablePort(20000);
                    if (tmpPort == -1)
                    {
                        tmpPort = 9090;
                    }
                    GlobalClass.AvaliableProtEx = tmpPort;
                }

                logger.Info($"teAvaliableProt:{GlobalClass.AvaliableProtEx}");
                string ipAddress = "";
                //获取计算机的Mac地址
                if (string.IsNullOrEmpty(GlobalClass.MAC))
                {
                    var data = CommHelper.GetActiveMacAddress();
                    GlobalClass.MAC = data[0];
                    ipAddress = data[1];
                    // The first address in the full list overrides the single active MAC, and the
                    // whole list is kept comma-joined in MACALL. GetMacAddress is the last resort
                    // when both leave MAC empty.
                    var macList = CommHelper.GetActiveMacAddressAll();
                    GlobalClass.MACALL = string.Join(",", macList);
                    if (macList.Count > 0)
                    {
                        GlobalClass.MAC = macList.FirstOrDefault();
                    }

                    if (string.IsNullOrEmpty(GlobalClass.MAC))
                    {
                        GlobalClass.MAC = CommHelper.GetMacAddress();
                    }
                }
                logger.Info($"获取网卡地址结束, 网卡信息{GlobalClass.MAC},所有网卡信息{GlobalClass.MACALL}");

                // A MAC read from the registry takes precedence over the detected one when
                // composing the fingerprint. Host_Mac below still reports the detected MAC.
                string regMac = GetDeviceMac();
                if (!string.IsNullOrEmpty(regMac))
                {
                    _model.Device_Id = GlobalClass.CPU + GlobalClass.BIOS + regMac;
                }
                else
                {
                    _model.Device_Id = GlobalClass.CPU + GlobalClass.BIOS + GlobalClass.MAC;
                }
                logger.Info($"注册表mac地址信息：{regMac}");
                // The 16-byte MD5 digest of CPU+BIOS+MAC, using Encoding.Default bytes, becomes a
                // 32-character lowercase hex string. That string replaces Device_Id and is also
                // kept in GlobalClass.DeviceId.
                MD5 md5 = MD5.Create();
                byte[] md5_source = Encoding.Default.GetBytes(_model.Device_Id);
                byte[] md5_result = md5.ComputeHash(md5_source);
                string str = null;
                foreach (var item in md5_result)
                {
                    str += item.ToString("x2");
                }
                logger.Info("test7");
                _model.Device_Id = str;
                GlobalClass.DeviceId = str;
                _model.Host_Mac = GlobalClass.MAC;
                _model.host_all_mac = GlobalClass.MACALL;
                // Prefers the IP address returned with the active MAC and otherwise asks the
                // helper.
                _model.Host_Ip = !string.IsNullOrEmpty(ipAddress) ? ipAddress : CommHelper.GetIPAddress();
                GlobalClass.ScreenWidth = SystemParameters.PrimaryScreenWidth;
                GlobalClass.ScreenHeight = SystemParameters.PrimaryScreenHeight;
                _model.Screen_Width = SystemParameters.PrimaryScreenWidth.ToString();
                _model.Screen_Height = SystemParameters.PrimaryScreenHeight.ToString();
                _model.Device_Type = "Windows POS";
                _model.Device_Model = "Windows";
                _model.Data_Path = realPath;
                _model.Port = GlobalClass.AvaliableProtEx.ToString();
                _model.Lang = ConfigHelper.ReadValue("Langs");
                logger.Info("test4");
                _model.Runmode = ConfigHelper.ReadValue("Runmode");
                logger.Info("test5");
                _model.Test = ConfigHelper.ReadValue("Test");

                //控制银联信用卡与非定额电子现金验密模式
                _model.UnionPayMode = ConfigHelper.ReadValue("UnionPayMode");

                // Reports free disk space for the drive that holds the data path.
                _model.DiskFreeSpace = DevicesHelper.GetHardDiskFreeSpace(_model.Data_Path).ToString();

                logger.Info("test3");

                // Only a CodeType.Success result initialises the data service and marks
                // ServiceRun.
                var result = dataService.UserRun(server_path, _model);
                logger.Info("test2");
                if (result?.Code == CodeType.Success)
                {
                    logger.Info("开启服务");
                    dataService.Init();
                    GlobalClass.ServiceRun = true;

                }
                else
                {
                    logger.Info("启动服务失败！");
                    // Any failure, including a null result, shows an error dialog.
                    ShowServiceStartFail(result?.Message);
                }
            }
            catch (Exception ex)
            {
                // Exceptions anywhere above, including those from hardware, registry or port
                // helpers, also end in the fatal dialog.
                logger.Info(ex.Message);
                ShowServiceStartFail(ex.Message);
            }
        }

        /// <summary>
        /// Shows why the local service could not be started; dismissing the dialog kills the process.
        /// </summary>
        private void ShowServiceStartFail(string message)
        {
            // Invoke marshals the dialog onto the UI thread because InitUserInfo runs inside
            // background tasks started by Init and ResetInfo.
            Application.Current.Dispatcher.Invoke(() =>
            {
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_servererror}&message={message}&text={Lang.bt_understand}&EnterKeyText=Esc"), dr =>
                {
                    Process.GetCurrentProcess().Kill();
                });
            });
        }

        /// <summary>
        /// 获取网卡注册表信息
        /// </summary>
        private string GetDeviceMac()
        {
            string regMac = string.Empty;
            try
            {
                var maps = new RegistryHelper();
                // Reads the device MAC stored under HKLM. Any exception is logged and leaves the
                // result empty, so the caller falls back to the detected MAC.
                regMac = maps.GetValue(RegistryHelper.KeyType.HKLM,
                GlobalClass.RegistryDeviceIdKey,
                   GlobalClass.RegistryDeviceName);
                logger.Info("————————————ShellView注册表读取为：" + regMac + "————————————");
            }
            catch (Exception ex)
            {
                logger.Error(ex, "读取注册表错误");
            }

            return regMac;

        }


        /// <summary>
        /// 获取主板序列号
        /// </summary>
        private void GetBiosSerialNumber(bool _isReset = false)
        {
            string biosSerialNumber = "";
            // On a reset, the stored Bios value is preferred and hardware is queried only when it
            // is empty. At start-up, hardware is queried first and the stored value is only a
            // fallback.
            if (_isReset) //重设后 以上次为准
            {
                biosSerialNumber = ConfigHelper.ReadValue("Bios");
                if (biosSerialNumber.IsNullOrEmpty())
                {
                    try
                    {
                        biosSerialNumber = CommHelper.GetBiosUUID();
                    }
                    catch (Exception ex)
                    {
                        logger.Info("获取主板序列号时发生异常:" + ex.Message);

                    }
                }
            }
            else //开机时 从本地获取
            {
                try
                {
                    biosSerialNumber = CommHelper.GetBiosUUID(); ;
                }
                catch (Exception ex)
                {
                    logger.Info("获取主板序列号时发生异常:" + ex.Message);
                }

                if (biosSerialNumber.IsNullOrEmpty())
                {
                    biosSerialNumber = ConfigHelper.ReadValue("Bios");

                }
            }
            // A non-blank result is written back to configuration and GlobalClass.BIOS. If both
            // sources are empty, GlobalClass.BIOS keeps whatever value it held before.
            if (!string.IsNullOrWhiteSpace(biosSerialNumber))
            {
                ConfigHelper.WriteValue("Bios", biosSerialNumber);
                GlobalClass.BIOS = biosSerialNumber;
            }
            logger.Info("主板序列号" + biosSerialNumber);
        }

        /// <summary>
        /// 获取CPU序列号
        /// </summary>
        private void GetCpuSerialNumber(bool _isReset = false)
        {
            string cpuSerialNumber = "";
            // Uses the same reset-versus-start-up precedence as the BIOS serial, applied to the
            // stored CPU value and the CPU serial number.
            if (_isReset) //重设后 以上次为准
            {
                cpuSerialNumber = ConfigHelper.ReadValue("CPU");
                if (cpuSerialNumber.IsNullOrEmpty())
                {
                    try
                    {
                        cpuSerialNumber = CommHelper.GetCPUSerialNumber();
                    }
                    catch (Exception ex)
                    {
                        logger.Info("获取CPU序列号时发生异常:" + ex.Message);
                    }
                }
            }
            else
            {
                try
                {
                    cpuSerialNumber = CommHelper.GetCPUSerialNumber();
                }
                catch (Exception ex)
                {
                    logger.Info("获取CPU序列号时发生异常:" + ex.Message);
                }

                if (cpuSerialNumber.IsNullOrEmpty())
                {
                    cpuSerialNumber = ConfigHelper.ReadValue("CPU");
                }
            }

            // Only a non-blank serial updates configuration and GlobalClass.CPU, so an empty read
            // keeps the previous value.
            if (!string.IsNullOrWhiteSpace(cpuSerialNumber))
            {
                ConfigHelper.WriteValue("CPU", cpuSerialNumber);
                GlobalClass.CPU = cpuSerialNumber;
            }
            logger.Info("CPU序列号" + cpuSerialNumber);

        }

        /// <summary>
        /// 杀掉服务进程
        /// </summary>
        private void KillServer()
        {
            try
            {
                // Only the first process with this name is killed. Failures are logged and not
                // rethrown, so start-up continues.
                var serverList = Process.GetProcessesByName("possrv.win32");

                if (serverList != null && serverList.Length > 0)
                {
                    serverList[0].Kill();
                }
            }
            catch (Exception ex)
            {
                logger.Info("杀掉服务进程失败:" + ex.Message);
            }
        }

        private void Init(bool isReset = false)
        {
            // Service start-up runs on a worker task. On a reset, the user session is stopped
            // first, then the old server process is killed before InitUserInfo starts a new one.
            Task.Factory.StartNew(() =>
            {
                logger.Info("Init----test2");

                if (isReset)
                {
                    dataService.UserStop();
                    TaskEx.Delay(200).Wait();
                }

                KillServer();
                // Called without the reset flag, so CPU and BIOS serials are read from hardware
                // first even when Init(true) comes from the exit handler.
                InitUserInfo();

                TaskEx.Delay(200).Wait();
            });

            // Module loading runs straight away on the calling thread and does not wait for the
            // service task above. An empty PosId means the system-init module runs first, and its
            // success event later loads the login module.
            if (string.IsNullOrEmpty(ConfigHelper.ReadValue("PosId")))
            {
                moduleManager.LoadModule("SystemInitModule");

            }
            else
            {
                // Marks an already-initialised login module as not started, so the following
                // LoadModule call does not treat it as already initialised.
                SetModuleNoStart("LoginModule");
                moduleManager.LoadModule("LoginModule");

            }
        }

        /// <summary>
        /// 重置信息
        /// </summary>
        private void ResetInfo()
        {
            // ServiceRun is cleared before the restart task runs. It is set again only when
            // UserRun succeeds.
            GlobalClass.ServiceRun = false;
            Task.Factory.StartNew(() =>
            {
                dataService.UserStop();
                TaskEx.Delay(200).Wait();
                KillServer();
                // Passes true, so stored CPU and BIOS serials take precedence over fresh hardware
                // reads.
                InitUserInfo(true);
            });

            // Uses the same PosId choice as Init, also without waiting for the service restart.
            if (string.IsNullOrEmpty(ConfigHelper.ReadValue("PosId")))
            {
                moduleManager.LoadModule("SystemInitModule");

            }
            else
            {
                SetModuleNoStart("LoginModule");
                moduleManager.LoadModule("LoginModule");
            }
        }

        /// <summary>
        /// 系统初始化成功后回调
        /// </summary>
        private void SystemInitSuccess()
        {
            // Runs after the system-init module reports success and moves on to the login module.
            moduleManager.LoadModule("LoginModule");
        }

        private void DataSyncSuccess()
        {
            // Applies the theme from the synced settings when one is given, passing ChangeTheme as
            // the callback.
            if (!string.IsNullOrEmpty(GlobalClass.Setting.theme_type))
            {
                SettingHelper.InitTheme(ChangeTheme, GlobalClass.Setting.theme_type);
            }
            // If the cashier module is already initialised, the main region navigates to CashView
            // or CashierView according to IsNewUI. Otherwise the module is loaded.
            if (moduleManager.GetModuleState("CashierModule") == ModuleState.Initialized)
            {
                var cashierRegion = this.containerExtension.Resolve<IRegionManager>().Regions["MainViewRegion"];
                if (GlobalClass.IsNewUI)
                {
                    cashierRegion.RequestNavigate("CashView");
                }
                else
                {
                    cashierRegion.RequestNavigate("CashierView");
                }
            }
            else
            {
                moduleManager.LoadModule("CashierModule");
            }
        }

        private void SetModuleNoStart(string moduleName)
        {
            // Modules in any state other than Initialized are left unchanged.
            if (moduleManager.GetModuleState(moduleName) == ModuleState.Initialized)
            {
                var moduleInfo = moduleManager.Modules.FirstOrDefault(o => o.ModuleName == moduleName);
                if (moduleInfo != null)
                {
                    moduleInfo.State = ModuleState.NotStarted;
                }
            }
        }

        private void ChangeTheme(string name)
        {
            var themes = ThemeManager.AppThemes;
            // The current theme dictionary is the first merged dictionary whose Source contains
            // "Theme".
            var oldRD = Application.Current.Resources.MergedDictionaries.Where(x => x.Source != null).FirstOrDefault(x => x.Source.ToString().Contains("Theme"));
            AppTheme theme = themes.Where(x => x.Name == name).FirstOrDefault();
            // An unknown or empty name falls back to the first registered theme.
            if (theme == null)
            {
                theme = themes.FirstOrDefault();
            }
            // The old dictionary is removed before the new one is added, so only one theme
            // dictionary stays merged.
            Application.Current.Resources.MergedDictionaries.Remove(oldRD);
            Application.Current.Resources.MergedDictionaries.Add(theme.Resources);
        }

        #region 键盘事件

        protected override void OnKeyDown(KeyEventArgs e)
        {
            var cv = control.Content as FrameworkElement;
        }

        #endregion

        #region 清除设备管理客户端信息

        /// <summary>
        /// 清除设备管理客户端信息
        /// </summary>
        private void ClearDeviceInfo()
        {
            Task.Factory.StartNew(() =>
            {
                try
                {
                    //自动更新清除缓存文件
                    FileInfo file = new FileInfo(AppDomain.CurrentDomain.BaseDirectory + "\\Device\\");
                    // The path ends in a separator, so the FileInfo's Directory is the Device
                    // folder itself, which is created when missing.
                    if (!file.Directory.Exists)
                    {
                        file.Directory.Create();
                    }
                    else
                    {
                        // Deletes every file and, recursively, every subfolder under Device. Any
                        // failure is logged from the background task rather than thrown.
                        var IFiles = file.Directory.GetFileSystemInfos();
                        foreach (FileSystemInfo item in IFiles)
                        {
                            if (item is DirectoryInfo)
                            {
                                DirectoryInfo mydi = new DirectoryInfo(item.FullName);
                                mydi.Delete(true);
                            }
                            else
                            {
                                File.Delete(item.FullName);
                            }
                        }
                        // Logs how many top-level entries were removed.
                        logger?.Info("清除设备管理文件数量:" + IFiles.Length);
                    }

                }
                catch (Exception ex)
                {
                    logger?.Info("ClearDeviceInfo方式执行错误:" + ex.Message);
                }

            });
        }
        #endregion
    }
}
