/*
 * Drives a dialog that shows the point of sale's business, store, terminal, server and version
 * details, and offers reinitialization and log upload. Loading waits for the background service to
 * run, then asks IDataService.About for the details on a worker task. It writes the titles back on
 * the UI thread and keeps the server address masked with asterisks until the eye toggle reveals
 * it. Reinitialization must first pass an authorization dialog; it then sets a config flag, resets
 * three modules to not started and loads the system init module before closing. Log upload runs on
 * a worker task and reports through an info popup sent to the UI thread.
 */
using System;
using K.Core.Common;
using K.Controls;
using K.Core.ViewModels;
using J.Core.Modularity;
using K.Model.Responses;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Controls.Properties;
using System.Linq;
using K.Controls.Controls.Helper;
using K.Service;
using K.Core.Extensions;
using K.Core.Tools;
using System.IO;
using System.Windows;
using K.CashierModule.ViewModels;
using System.Windows.Media;

namespace K.LoginModule.ViewModels.Dialogs
{
    public class ReinitializeViewMdoel : BaseViewModel, IDialogAware
    {
        #region 属性

        private IModuleManager moduleManager;

        private IDataService dataService;

        /// <summary>
        /// This is read from application resources when the view model is built, so the LoginIcon
        /// resource must exist by then; LoadMethod replaces it later.
        /// </summary>
        private string _imageIcon = Application.Current.Resources["LoginIcon"].ToString();

        public IDialogService dialogService;

        /// <summary>
        /// ServerString keeps the unmasked address:port text, and ServerErpVersion keeps the ERP
        /// version in brackets. Title_Server is built from the two, in either masked or plain form.
        /// </summary>
        private string ServerString;
        private string ServerErpVersion;

        private Geometry _verifyPath = (Geometry)Application.Current.Resources["PasswordEyesClose"];

        private bool _showLoading = false;

        private bool _showServer = true;

        /// <summary>
        /// OpenVerifyMethod uses this to choose between plain and masked server text; true shows
        /// the address.
        /// </summary>
        private bool _isReOpenEyes;

        private string _title_Businesses, _title_Stores, _title_POS, _title_Server, _title_Version;

        public string Title => "";

        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Each read builds a fresh command through a new Lazy, so no command instance is shared
        /// between reads.
        /// </summary>
        public DelegateCommand LoadCmd { get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(LoadMethod); }).Value; } }

        public DelegateCommand CloseCmd { get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(CloseMethod); }).Value; } }

        public DelegateCommand OpenVerifyCmd { get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(OpenVerifyMethod); }).Value; } }

        public DelegateCommand ReInitializeCmd { get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(ReInitializeMethod); }).Value; } }


        /// <summary>
        /// 上传日志
        /// </summary>
        public DelegateCommand UploadLogCmd { get { return new Lazy<DelegateCommand>(() => { return new DelegateCommand(UploadLogMethod); }).Value; } }

        public string ImageIcon { get { return _imageIcon; } set { if (String.Equals(_imageIcon, value, StringComparison.Ordinal)) { return; } _imageIcon = value; OnPropertyChanged(); } }

        public Geometry VerifyPath { get { return _verifyPath; } set { if (object.Equals(_verifyPath, value)) { return; } _verifyPath = value; OnPropertyChanged(); } }

        public bool ShowLoading { get { return _showLoading; } set { if (_showLoading == value) { return; } _showLoading = value; OnPropertyChanged(); } }

        public bool ShowServer { get { return _showServer; } set { if (_showServer == value) { return; } _showServer = value; OnPropertyChanged(); } }

        /// <summary>
        /// This also raises a change for OpenVerifyCmd, so a binding re-reads that property and
        /// gets a newly built command.
        /// </summary>
        public bool IsReOpenEyes { get { return _isReOpenEyes; } set { if (_isReOpenEyes == value) { return; } _isReOpenEyes = value; OnPropertyChanged(nameof(OpenVerifyCmd)); OnPropertyChanged(); } }

        public string Title_Businesses { get { return _title_Businesses; } set { if (String.Equals(_title_Businesses, value, StringComparison.Ordinal)) { return; } _title_Businesses = value; OnPropertyChanged(); } }

        public string Title_Stores { get { return _title_Stores; } set { if (String.Equals(_title_Stores, value, StringComparison.Ordinal)) { return; } _title_Stores = value; OnPropertyChanged(); } }

        public string Title_POS { get { return _title_POS; } set { if (String.Equals(_title_POS, value, StringComparison.Ordinal)) { return; } _title_POS = value; OnPropertyChanged(); } }

        public string Title_Server { get { return _title_Server; } set { if (String.Equals(_title_Server, value, StringComparison.Ordinal)) { return; } _title_Server = value; OnPropertyChanged(); } }

        public string Title_Version { get { return _title_Version; } set { if (String.Equals(_title_Version, value, StringComparison.Ordinal)) { return; } _title_Version = value; OnPropertyChanged(); } }

        #endregion

        #region 构造函数

        public ReinitializeViewMdoel(IContainerExtension containerExtension) : base(containerExtension)
        {
            moduleManager = containerExtension.Resolve<IModuleManager>();
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();

        }
        #endregion

        #region 加载

        private void LoadMethod()
        {
            //加载数据
            ImageIcon = ResourceHelper.GetImageIconByType("login");
            // The server row is hidden only when the ErpNo setting equals that one literal; any
            // other value, including an empty one, shows it.
            ShowServer = ConfigHelper.ReadValue("ErpNo") == "yunfan" ? false : true;
            // scene is fixed to 1 and the rest comes from settings. The request is built once and
            // reused by every About call in the loop below.
            var data = new HouseListModel()
            {
                scene = "1",
                server_type = ConfigHelper.ReadValue("ServerType"),
                server_name = ConfigHelper.ReadValue("ServerAddress"),
                pos_code = ConfigHelper.ReadValue("PosId"),
                erp_no = ConfigHelper.ReadValue("ErpNo"),
                company_no = ConfigHelper.ReadValue("Company"),
                branch_no = ConfigHelper.ReadValue("Branch"),
                shop_admin_id = ConfigHelper.ReadValue("ShopAdmin")
            };
            ShowLoading = true;
            TaskExHelper.Run(new Action(() =>
            {
                // The loop ends only once Title_Businesses is non-empty. Any successful reply sets
                // it to at least "/" because null parts concatenate as empty text, so the first
                // success stops the loop. A failed reply goes straight back to another About call.
                while (string.IsNullOrEmpty(Title_Businesses))
                {
                    if (!GlobalClass.ServiceRun)
                    {
                        // Until the service flag is set, each pass sleeps 50 ms without calling
                        // About.
                        TaskExHelper.Delay(50).Wait();
                    }
                    else
                    {
                        var result = dataService.About(data);
                        // This is cleared after the first reply, successful or not, even though
                        // the loop may keep going.
                        ShowLoading = false;
                        if (result != null && result.Code == CodeType.Success)
                        {
                            // Invoke holds this worker until the UI thread has written the titles,
                            // so the emptiness check after it sees the new Title_Businesses.
                            Application.Current.Dispatcher.Invoke(new Action(() =>
                            {

                                Title_Businesses = result?.Data?.company_no + "/" + result?.Data?.company_name;
                                Title_Stores = result?.Data?.branch_no + "/" + result?.Data?.branch_name;
                                Title_POS = result?.Data?.mac_no;
                                Title_Version = result?.Data?.front_version + "(" + result?.Data?.env + result?.Data?.serve_version + ")";
                                ServerString = result?.Data?.server_addr + ":" + result?.Data?.server_port;
                                ServerErpVersion = $"({result?.Data?.erp_version})";
                                // The mask has one asterisk per character: for "ab:80" it gives
                                // "*****", followed by the version in brackets.
                                string xx = new string('*', ServerString.Length);
                                Title_Server = xx + ServerErpVersion;
                            }));

                        }
                        if (!string.IsNullOrEmpty(Title_Businesses))
                        {
                            break;
                        }
                    }
                }
            }));
        }



        private void CloseMethod()
        {
            // Passing null instead of a DialogResult closes the dialog without a button result.
            RequestClose?.Invoke(null);
        }

        private void OpenVerifyMethod()
        {
            if (IsReOpenEyes)
            {
                // ServerString stays null until a load succeeds; the masked branch treats that as
                // length zero and shows only the version.
                Title_Server = this.ServerString + ServerErpVersion;
            }
            else
            {
                Title_Server = new string('*', (ServerString ?? string.Empty).Length) + ServerErpVersion;
            }
        }
        #endregion

        #region 重新初始化
        private void ReInitializeMethod()
        {
            //权限判断
            dialogService.ShowDialog("AuthorizeDialog", new DialogParameters($"type=settings&name={Lang.label_setting_authorization}&before=1"), drs =>
            {
                // This callback runs after the authorization dialog closes; any result other than
                // Yes leaves settings and modules unchanged.
                if (drs.Result == ButtonResult.Yes)
                {
                    // The IsReinitialize flag set to 1 here is set back to 0 by the login screen's
                    // Exit. The three modules are reset to NotStarted before LoadModule, so their
                    // states already read as not started when SystemInitModule loads.
                    ConfigHelper.WriteValue("IsReinitialize", "1");
                    //修改模块状态
                    SetModuleNoStart("SystemInitModule");
                    SetModuleNoStart("LoginModule");
                    SetModuleNoStart("CashierModule");
                    moduleManager.LoadModule("SystemInitModule");
                    CloseMethod();
                }
            });
        }
        #endregion

        #region 上传日志
        private void UploadLogMethod()
        {
            // The upload runs off the UI thread, and its outcome is reported through SetTopTips.
            TaskExHelper.Run(new Action(() =>
            {
                UploadLogMethodAction();
            }));
        }
        #endregion

        #region Function
        //如果是视图有加载过则不启动模块让模块再次加载数据
        private void SetModuleNoStart(string moduleName)
        {
            // Modules in any other state are left alone, and a name missing from Modules is
            // ignored.
            if (moduleManager.GetModuleState(moduleName) == ModuleState.Initialized)
            {
                var moduleInfo = moduleManager.Modules.FirstOrDefault(o => o.ModuleName == moduleName); //定义模块信息
                if (moduleInfo != null)
                {
                    moduleInfo.State = ModuleState.NotStarted;
                } //更改模块状态
            }
        }

        private void SetTopTips(IconTypes iconType, string msg)
        {
            // This is dispatched because it is called from the upload worker task; Show opens the
            // popup without a callback.
            Application.Current.Dispatcher.Invoke(() =>
            {
                dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"), null);
            });

        }

        /// <summary>
        /// 认真是否能关闭窗口
        /// </summary>
        /// <returns></returns>
        public bool CanCloseDialog()
        {
            return true;
        }

        /// <summary>
        /// 关闭时执行
        /// </summary>
        public void OnDialogClosed()
        {

        }

        /// <summary>
        /// 打开时执行
        /// </summary>
        /// <param name="parameters"></param>
        public void OnDialogOpened(IDialogParameters parameters)
        {
        }


        private void UploadLogMethodAction()
        {
            try
            {
                logger.Info("开始上传日志");
                // The log is expected at Logs\nlog.txt beneath the application's base directory.
                var filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs\\nlog.txt");
                var result = dataService.Upload(filePath);
                if (result != null && result.Code == CodeType.Success)
                {
                    SetTopTips(IconTypes.success, Lang.tip_log_upload_succeeds);
                }
                else
                {
                    // A null result still shows a fail popup, with a null message.
                    SetTopTips(IconTypes.fail, result?.Message);
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the path building or the upload are only logged, and no popup is
                // shown for them.
                logger.Info("上传日志错误:" + ex.Message);
            }
        }
        #endregion
    }
}
