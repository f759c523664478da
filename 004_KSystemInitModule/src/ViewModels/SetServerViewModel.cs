/*
 * Lets the user enter an erp server address and port, test it, and move on to the merchant step.
 * Server holds the host without PreServerStr; GetServerAddress adds it back for pings and
 * navigation. Test and DownAsync both ping on a background task and show the outcome in an
 * InfoDialog. DownAsync also checks the port first and opens SetMerchantView only when the ping
 * succeeds. OnNavigatedTo fills the inputs from the back-navigation parameters, from
 * GlobalClass.ShareSetting, or from the configuration on reinitialize, in that order of priority.
 */
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using K.SystemInitModule.Models;
using K.SystemInitModule.Views;
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Regions;
using J.Wpf.Services.Dialogs;
using System;
using System.Threading.Tasks;
using System.Windows;

namespace K.SystemInitModule.ViewModels
{
    public class SetServerViewModel : BaseViewModel, INavigationAware
    {
        #region 参数
        private IRegionManager regionManager;
        private IDataService dataService;
        private IDialogService dialogService;
        private string _VersionMsg;
        public string VersionMsg
        {
            get { return _VersionMsg; }
            set
            {
                if (string.Equals(_VersionMsg, value))
                {
                    return;
                }
                _VersionMsg = value;
                OnPropertyChanged("VersionMsg");
            }
        }
        private bool _btnIsEnabled;
        public bool BtnIsEnabled
        {
            get { return _btnIsEnabled; }
            set
            {
                if (_btnIsEnabled == value)
                {
                    return;
                }
                _btnIsEnabled = value;
                OnPropertyChanged("BtnIsEnabled");
            }
        }
        private SetServerModel _SetServerModel;
        public SetServerModel SetServerModel
        {
            get { return _SetServerModel; }
            set
            {
                if (Equals(_SetServerModel, value))
                {
                    return;
                }
                _SetServerModel = value;
                OnPropertyChanged("SetServerModel");
            }
        }
        private DelegateCommand _UpCommand;
        public DelegateCommand UpCommand
        {
            get { return _UpCommand; }
            set
            {
                if (Equals(_UpCommand, value))
                {
                    return;
                }
                _UpCommand = value;
                OnPropertyChanged("UpCommand");
            }
        }
        private DelegateCommand _DownCommand;
        public DelegateCommand DownCommand
        {
            get { return _DownCommand; }
            set
            {
                if (Equals(_DownCommand, value))
                {
                    return;
                }
                _DownCommand = value;
                OnPropertyChanged("DownCommand");
            }
        }
        private DelegateCommand _TestCommand;
        public DelegateCommand TestCommand
        {
            get { return _TestCommand; }
            set
            {
                if (Equals(_TestCommand, value))
                {
                    return;
                }
                _TestCommand = value;
                OnPropertyChanged("TestCommand");
            }
        }
        #endregion

        #region 初始化

        public SetServerViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            // The year is taken when the instance is built.
            VersionMsg = string.Format(Lang.tip_version_info3, DateTime.Now.Date.Year);
            regionManager = containerExtension.Resolve<IRegionManager>();
            dialogService = containerExtension.Resolve<IDialogService>();
            dataService = containerExtension.Resolve<IDataService>();
            SetServerModel = new SetServerModel();

            UpCommand = new DelegateCommand(Up);
            DownCommand = new DelegateCommand(DownAsync);
            TestCommand = new DelegateCommand(Test);
            // Starts with the button disabled; OnNavigatedTo turns it on when it prefills a server
            // from parameters, a shared setting or the configuration.
            LoadData();
            logger.Info("SetServerViewModel.sep1");

        }

        #endregion

        #region 命令事件

        private void LoadData()
        {
            BtnIsEnabled = false;
        }

        /// <summary>
        /// Server is trimmed before the prefix is added, so stray spaces in the input do not reach
        /// the ping or the next page. A null Server would throw here.
        /// </summary>
        private string GetServerAddress()
        {
            return SetServerModel.PreServerStr + SetServerModel.Server.Trim();
        }

        /// <summary>
        /// 提示框
        /// </summary>
        /// <param name="iconType"></param>
        /// <param name="msg"></param>
        private void SetTopTips(IconTypes iconType, string msg)
        {
            // Marshals to the UI dispatcher so it can be called from the background tasks in Test
            // and DownAsync.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                DialogParameters @params = new DialogParameters(string.Format("icontype={0}&message={1}", iconType, msg));
                dialogService.Show("InfoDialog", @params, null);
            }));

        }

        /// <summary>
        /// Unlike DownAsync, this does not check for an empty port first. It builds the same
        /// host:port string and only reports the result, with no navigation.
        /// </summary>
        private void Test()
        {
            PingModel req = new PingModel();
            req.server_type = "2";
            req.server_name = GetServerAddress() + ":" + SetServerModel.Port;
            SetServerModel.IsWait = true;
            // The ping runs off the UI thread so the wait indicator stays responsive; the whole
            // result handling is then dispatched back to the UI thread.
            Task.Factory.StartNew(() =>
            {
                var result = dataService.Ping(req, 5000);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    SetServerModel.IsWait = false;
                    string msg = string.Empty;
                    // A null result means no reply was parsed and gets the service-exception
                    // message; a reply with any non-success code gets the connect-failure message.
                    if (result == null)
                    {
                        msg = "pos" + Lang.label_service_exception;
                        SetTopTips(IconTypes.warn, msg);
                        return;
                    }
                    if (result.Code == CodeType.Success)
                    {
                        msg = Lang.tip_connect_suc;
                        SetTopTips(IconTypes.success, msg);
                    }
                    else
                    {
                        msg = Lang.tip_interface_connect_fail;
                        SetTopTips(IconTypes.warn, msg);
                    }
                }));
            });
        }

        private void Up()
        {
            regionManager.RequestNavigate("MainViewRegion", nameof(SetTypeView), new NavigationParameters("isback=1"));
        }

        /// <summary>
        /// An empty port stops here with a warning and no ping. Otherwise IsWait shows the wait
        /// indicator until the background ping returns.
        /// </summary>
        private void DownAsync()
        {
            if (string.IsNullOrEmpty(SetServerModel.Port))
            {
                SetTopTips(IconTypes.warn, Lang.tip_input_interface_init_port);
                return;
            }
            SetServerModel.IsWait = true;
            Task.Factory.StartNew(() =>
            {
                // Blocks the background thread for 100 ms before the request is built.
                TaskEx.Delay(100).Wait();
                PingModel req = new PingModel();
                // The server type is sent as the numeric value of the erp enum member, and the
                // same string is passed on as servertype so SetMerchantViewModel picks its erp
                // branch.
                req.server_type = ((int)Core.Definition.EnumDef.ServerType.erp).ToString();
                req.server_name = GetServerAddress() + ":" + SetServerModel.Port;

                var result = dataService.Ping(req, 5000);

                SetServerModel.IsWait = false;
                if (result == null)
                {
                    SetTopTips(IconTypes.warn, "pos" + Lang.label_service_exception);
                    return;
                }
                if (result.Code != CodeType.Success)
                {
                    SetTopTips(IconTypes.warn, Lang.tip_interface_connect_fail);
                    return;
                }

                // Only a successful ping gets here; failures have already shown a warning and
                // returned without leaving the page. Navigation is dispatched because region
                // navigation runs on the UI thread.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    regionManager.RequestNavigate("MainViewRegion", nameof(SetMerchantView), new NavigationParameters("&address=" + GetServerAddress() + "&port=" + SetServerModel.Port + "&servertype=" + req.server_type));
                }));
            });
        }
        #endregion

        #region 接口方法
        /// <summary>
        /// Coming back with isback=1 restores exactly what SetMerchantViewModel sent and ignores
        /// the shared setting and configuration.
        /// </summary>
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            if (navigationContext.Parameters.GetValue<string>("isback") == "1")
            {
                SetServerModel.Server = navigationContext.Parameters.GetValue<string>("address");
                if (!string.IsNullOrEmpty(SetServerModel.Server))
                {
                    SetServerModel.Server = SetServerModel.Server.Replace(SetServerModel.PreServerStr, "");
                }
                SetServerModel.Port = navigationContext.Parameters.GetValue<string>("port");
                // Only the exact string "true" enables the button; a missing parameter disables
                // it.
                BtnIsEnabled = navigationContext.Parameters.GetValue<string>("btnIsEnabled") == "true" ? true : false;
                SetServerModel.IsTextSelectAll = true;
                return;
            }
            // The scheme is removed so that the Split below keeps only the host from a value such
            // as "host:8080".
            string address = ConfigHelper.ReadValue("ServerAddress")?.Replace("http://", "")?.Replace("https://", "");//erp
            string erpNo = ConfigHelper.ReadValue("ErpNo");
            //绑定分享编码
            if (GlobalClass.ShareSetting != null && !string.IsNullOrEmpty(GlobalClass.ShareSetting.server_name) && GlobalClass.ShareSetting.server_type == "2")
            {
                try
                {
                    // A relative or malformed server_name makes the Uri constructor throw; the
                    // catch below logs it and leaves the fields empty. When the URI has no
                    // explicit port, Uri.Port gives the scheme default, such as 80 for http or 443
                    // for https.
                    Uri uri = new Uri(GlobalClass.ShareSetting.server_name);
                    if (uri != null)
                    {
                        SetServerModel.Server = uri.Host;
                        SetServerModel.Port = uri.Port.ToString();
                        BtnIsEnabled = true;
                        SetServerModel.IsTextSelectAll = true;
                    }
                }
                catch
                {
                    logger.Info(GlobalClass.ShareSetting.server_name + "解析失败");
                }

            }
            else if (ConfigHelper.ReadValue("IsReinitialize") == "1" && !string.IsNullOrEmpty(address))
            {
                // Reinitialize prefills from configuration only when ErpNo is not one of the two
                // listed values; those two are handled by the saas configuration branch in
                // SetMerchantViewModel.
                if (erpNo != "yunfan" && erpNo != "yunjing")
                {
                    // Takes the text before the first colon as the host. The port is not parsed
                    // from the address but read from ServerPort.
                    SetServerModel.Server = address?.Split(':')[0];
                    SetServerModel.Port = ConfigHelper.ReadValue("ServerPort");
                    BtnIsEnabled = true;
                    SetServerModel.IsTextSelectAll = true;
                }
            }
        }

        /// <summary>
        /// Returning false makes each navigation here build a fresh instance, which is why the
        /// constructor's LoadData resets BtnIsEnabled on every visit.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }
        #endregion
    }
}
