/*
 * Runs the login screen and passes the entered account on to data synchronization. On arrival,
 * leftover cashier views are cleaned up and removed from the main region, drive letters and cached
 * terminal details are loaded, and a background task refreshes those details from
 * IDataService.About once the service runs. Login checks free space on the system drive and the
 * application's drive: it stops below 50 MB and warns between 50 and 200 MB. It then navigates
 * MainViewRegion to DataSyncView with account, password and type. A user and password passed in
 * navigation trigger login straight away.
 */
using K.CashierModule.ViewModels;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using K.Controls;
using K.Controls.Properties;
using K.Controls.Controls.Helper;
using K.Core.Events;
using K.Model.Responses;
using K.Core.Common;
using K.Core.ViewModels;
using K.LoginModule.Views;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using K.Core.Extensions;
using K.LoginModule.Models;
using K.Service;
using System.Collections.Generic;

namespace K.LoginModule.ViewModels
{
    public class LoginViewModel : BaseViewModel, INavigationAware
    {
        #region 属性

        public bool BtnIsEnabled { get { return _btnIsEnabled; } set { if (_btnIsEnabled == value) { return; } _btnIsEnabled = value; OnPropertyChanged(); } }

        public string VersionMsg { get { return _versionMsg; } set { if (String.Equals(_versionMsg, value, StringComparison.Ordinal)) { return; } _versionMsg = value; OnPropertyChanged(); } }

        public LoginModel LoginModel { get { return _loginModel; } set { if (Equals(_loginModel, value)) { return; } _loginModel = value; OnPropertyChanged(); } }

        public DelegateCommand ExitCommand { get { return _exitCommand; } set { if (Equals(_exitCommand, value)) { return; } _exitCommand = value; OnPropertyChanged(); } }

        public DelegateCommand SettingCommand { get { return _settingCommand; } set { if (Equals(_settingCommand, value)) { return; } _settingCommand = value; OnPropertyChanged(); } }

        public DelegateCommand<object> LoginCommand { get { return _loginCommand; } set { if (Equals(_loginCommand, value)) { return; } _loginCommand = value; OnPropertyChanged(); } }

        #endregion

        #region 字段

        private int count = 0;

        /// <summary>
        /// This is sent to DataSyncView as the login type. It is 0 by default and set to 1 when
        /// navigation supplies a user, and this class never sets it back.
        /// </summary>
        private int type = 0;

        //dialogService
        public IDialogService dialogService;

        private IDataService dataService;

        /// <summary>
        /// These hold only a drive letter without the colon, for example "C". They are passed to
        /// GetHardDiskFreeSpace and shown in the space messages.
        /// </summary>
        private string C_DiskPath;
        private string Current_DiskPath;

        private bool _btnIsEnabled;
        private string _versionMsg;
        private LoginModel _loginModel;
        private DelegateCommand _exitCommand;
        private DelegateCommand _settingCommand;
        private DelegateCommand<object> _loginCommand;
        #endregion


        public LoginViewModel(IContainerExtension containerExtension, IDialogService dialogService, IDataService dataService) : base(containerExtension)
        {
            // This is assigned to the field directly, so no change notification is raised; the
            // view picks it up when it binds.
            _versionMsg = string.Format(Lang.tip_version_info3, DateTime.Now.Date.Year);
            logger.Info("加载LoginViewModel");
            this.dataService = dataService;
            this.dialogService = dialogService;
            LoginModel = new LoginModel();
            LoginCommand = new DelegateCommand<object>(Login);
            ExitCommand = new DelegateCommand(Exit);
        }

        public void LoadData()
        {
            //判断C盘
            string cdisk = System.Environment.GetEnvironmentVariable("systemdrive"); //获取Windows系统目录的盘符 
            // The text before the first colon is kept: "C:" gives "C", and a base directory of
            // D:\App\ gives "D" for Current_DiskPath. A null systemdrive variable leaves
            // C_DiskPath null.
            C_DiskPath = cdisk?.Substring(0, cdisk.IndexOf(':'));

            //获取当前软件根目录
            Current_DiskPath = AppDomain.CurrentDomain.BaseDirectory?.Substring(0, AppDomain.CurrentDomain.BaseDirectory.IndexOf(':'));

            //创建登录帐号图标
            LoginModel.ImageIcon1 = ResourceHelper.GetImageIconByType("login");
            GetPosMessage();
        }

        private void GetPosMessage()
        {
            // The values cached from the last successful About call are shown first, so the header
            // is filled before the service replies.
            LoginModel.BranchIdAndPosId = ConfigHelper.ReadValue("BranchIdAndPosId");
            LoginModel.Version = ConfigHelper.ReadValue("Version");
            Task.Factory.StartNew(() =>
            {

                // This polls every 50 ms until the service flag is set, with no time limit.
                while (true)
                {
                    if (GlobalClass.ServiceRun)
                    {
                        break;
                    }
                    Thread.Sleep(50);
                }

                HouseListModel data = new HouseListModel()
                {
                    scene = "1",
                    server_type = ConfigHelper.ReadValue("ServerType"),
                    server_name = ConfigHelper.ReadValue("ServerAddress"),
                    pos_code = ConfigHelper.ReadValue("PosId"),
                    erp_no = ConfigHelper.ReadValue("ErpNo"),
                    company_no = ConfigHelper.ReadValue("Company"),
                    branch_no = ConfigHelper.ReadValue("Branch"),
                    shop_admin_id = ConfigHelper.ReadValue("ShopAdmin"),
                    store_house_no = ConfigHelper.ReadValue("WarehouseNo")
                };
                logger.Info("开始获取pos信息");
                Response<AboutDataModel> result = dataService.About(data);
                if (result != null && result.Code == CodeType.Success)
                {
                    // The header is built as 【 + warehouse number and name + / + terminal number +
                    // the label_ji text + 】. Both texts are then written to config and become the
                    // cached values for the next load.
                    this.LoginModel.BranchIdAndPosId = "【" + result.Data.store_house_no + result.Data.store_house_name + "/" + result.Data.mac_no + Lang.label_ji + "】";
                    LoginModel.Version = Lang.label_version_code_ + "V" + result.Data.front_version;
                    ConfigHelper.WriteValue("BranchIdAndPosId", LoginModel.BranchIdAndPosId);
                    ConfigHelper.WriteValue("Version", LoginModel.Version);
                }
            });
        }
        /// <summary>
        /// 获取硬盘某个盘符的剩余的空间大小
        /// </summary>
        /// <param name="strHardDiskName">盘符</param>
        /// <returns>返回空间大小 单位为MB</returns>
        public long GetHardDiskFreeSpace(string strHardDiskName)
        {
            long freeSpace = 0;
            // Only the first character is kept, so "C" and "C:\Windows" both become "C:\". The
            // argument must therefore be non-empty.
            strHardDiskName = strHardDiskName.Substring(0, 1) + ":\\";
            foreach (System.IO.DriveInfo drive in System.IO.DriveInfo.GetDrives())
            {
                // DriveInfo names end in a backslash, so the uppercased root "C:\" is compared in
                // the same form.
                string str = System.IO.Directory.GetDirectoryRoot(strHardDiskName).ToUpper();
                logger.Info("磁盘名   " + drive.Name);
                logger.Info("传入磁盘名   " + str);
                if (drive.Name.ToUpper() == str)
                {
                    // Dividing by 1024 twice with integers gives whole megabytes, rounded down:
                    // 104,857,599 bytes gives 99 MB. If no drive matches, 0 is returned, which
                    // counts as below 50 MB.
                    freeSpace = drive.TotalFreeSpace / 1024 / 1024;
                }
            }
            logger.Info($"{strHardDiskName}磁盘大小 {freeSpace}MB");
            return freeSpace;
        }
        /// <summary>
        /// 登入
        /// </summary>
        /// <param name="obj"></param>
        private void Login(object obj)
        {
            //获取C并且获取当前免安装包路径
            string redfront = string.Empty;
            string redstring = string.Empty;
            //获取C盘容量
            long C_GigabyteNum = GetHardDiskFreeSpace(C_DiskPath);
            long Current_GigabyteNum = GetHardDiskFreeSpace(Current_DiskPath);
            // Less than 50 MB free on either drive blocks login. The message names whichever
            // drives are short, joined by label_andstr when both are.
            if (C_GigabyteNum < 50 && Current_GigabyteNum < 50)
            {
                redstring = C_DiskPath + Lang.label_andstr + Current_DiskPath;
            }
            else if (C_GigabyteNum < 50)
            {
                redstring = C_DiskPath;
            }
            else if (Current_GigabyteNum < 50)
            {
                redstring = Current_DiskPath;
            }
            if (!string.IsNullOrWhiteSpace(redstring))
            {
                string msg = string.Format(Lang.tip_storage_space_less_than_50_mb, redstring);
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype={"fail"}&title={Lang.label_login_warning}&EnterKeyText=Enter&message={msg}&text={Lang.bt_understand}"), null);
                return;
            }
            else
            {
                // These ranges are strict at both ends, so a drive with exactly 50 MB free neither
                // blocks nor warns, and 200 MB or more is silent. Unlike the block above, this
                // warning lets login continue.
                if (C_GigabyteNum < 200 && C_GigabyteNum > 50 && Current_GigabyteNum < 200 && Current_GigabyteNum > 50)
                {
                    redfront = C_DiskPath + Lang.label_andstr + Current_DiskPath;
                }
                else if (C_GigabyteNum < 200 && C_GigabyteNum > 50)
                {
                    redfront = C_DiskPath;
                }
                else if (Current_GigabyteNum < 200 && Current_GigabyteNum > 50)
                {
                    redfront = Current_DiskPath;
                }
                if (!string.IsNullOrWhiteSpace(redfront))
                {
                    string msg = string.Format(Lang.tip_storage_space_less_than_200_mb, redfront);
                    // No callback is passed, and execution goes on to navigation after this call
                    // returns.
                    dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype={"warn"}&title={Lang.label_login_warning}&EnterKeyText=Enter&message={msg}&text={Lang.bt_understand}"), null);
                }
            }
            //容量判断
            IRegionManager regionManager = containerExtension.Resolve<IRegionManager>();
            // Event subscriptions are dropped before leaving the screen, just as OnNavigatedTo
            // does on arrival.
            EventHelper.Instance.Unsubscribe();
            // The password travels as a navigation parameter value, taken from the command parameter
            // or the "pwd" navigation value.
            var parameters = new NavigationParameters();
            parameters.Add("account", $"{LoginModel.LoginId}");
            // obj is formatted through interpolation, so a null command parameter becomes an empty
            // string.
            parameters.Add("password", $"{obj}");
            parameters.Add("type", $"{type}");
            regionManager.RequestNavigate("MainViewRegion", nameof(DataSyncView), parameters);
        }

        /// <summary>
        ///  退出软件
        /// </summary>
        private void Exit()
        {
            // Exit stops user services and clears the reinitialize flag that the reinitialize
            // dialog sets to 1. It then starts closing the AI service on another task and runs the
            // shutdown helper. Finally it kills the current process, so nothing after Kill runs.
            dataService.UserStop();
            ConfigHelper.WriteValue("IsReinitialize", "0");
            var aiService = containerExtension.Resolve<IAiService>();
            Task.Factory.StartNew(() => { aiService.Close(); });
            ShutdownHelper.ShutdownMethod();
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// 导航到该界面时触发
        /// </summary>
        /// <param name="navigationContext"></param>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            var regionManager = containerExtension.Resolve<IRegionManager>();
            //该部分为清空Region残留数据
            IRegion region = regionManager.Regions["MainViewRegion"];
            // Leftover cashier views are found by type name. CleanUp runs only when the view is a
            // FrameworkElement whose DataContext is the matching view model, but the view is
            // removed from the region either way.
            object view = region.Views.FirstOrDefault(v => v.GetType().Name == "CashierView");
            if (view != null)
            {
                if (view is FrameworkElement element && element.DataContext is CashierViewModel viewModel)
                {
                    viewModel.CleanUp();
                }
                region.Remove(view);
            }

            object cashV2View = region.Views.FirstOrDefault(v => v.GetType().Name == "CashView");
            if (cashV2View != null)
            {
                if (cashV2View is FrameworkElement element && element.DataContext is K.CashierModule.ViewModels.V2.CashViewModel viewModel)
                {
                    viewModel.CleanUp();
                }
                region.Remove(cashV2View);
            }


            // This runs before LoadData and before any automatic Login, which calls Unsubscribe
            // again.
            EventHelper.Instance.Unsubscribe();
            LoadData();
            //导入传递消息
            LoginModel.LoginId = navigationContext.Parameters.GetValue<string>("user");
            // IsErrorJump is true whenever any non-blank error text was passed.
            LoginModel.IsErrorJump = !string.IsNullOrWhiteSpace(navigationContext.Parameters.GetValue<string>("error"));
            if (!string.IsNullOrWhiteSpace(LoginModel.LoginId))
            {
                type = 1;
            }
            var pwd = navigationContext.Parameters.GetValue<string>("pwd");

            //如果不为空并且登入帐号不为空则直接登入
            if (!string.IsNullOrEmpty(pwd) && !string.IsNullOrEmpty(LoginModel.LoginId))
            {
                // An automatic login needs both pwd and a user. It goes through the same disk
                // checks and navigation as a manual login, with type already set to 1.
                Login(pwd);
            }
        }

        /// <summary>
        /// 获取是否可以导航到此视图
        /// </summary>
        /// <param name="navigationContext"></param>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        /// <summary>
        /// 导航离开该界面时触发
        /// </summary>
        /// <param name="navigationContext"></param>
        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }

        public bool IsErpServerType()
        {
            bool result = false;
            string ServerType = ConfigHelper.ReadValue("ServerType");
            // This returns true only when the ServerType setting is exactly "2"; a missing or
            // different value gives false.
            if (!string.IsNullOrEmpty(ServerType) && ServerType == "2")
            {
                result = true;
            }

            return result;
        }
    }
}
