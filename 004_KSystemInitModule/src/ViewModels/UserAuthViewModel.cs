/*
 * Runs a dialog that registers this point-of-sale terminal with a server, or closes with the
 * server address that was entered. OnDialogOpened fills UserAuthModel from the dialog parameters,
 * and LoadCmd must run before OK because OK reads the password field and the dispatcher from the
 * captured view. OK sends the register request on a background task. On success it records a
 * device id, stores the returned and entered values in the exe config and through ConfigHelper,
 * and shows a tips dialog. A Yes on that dialog clears the main region, closes this dialog and
 * publishes SystemInitSuccessEvent. The up command instead closes with the address split into host
 * and port.
 */
using J.Core.Commands;
using J.Wpf.Services.Dialogs;
using K.Core.ViewModels;
using K.Controls.Controls.Helper;
using K.Core.Common;
using J.Core.Ioc;
using J.Wpf.Regions;
using K.Service;
using K.Core.Events;
using K.SystemInitModule.Models;
using K.SystemInitModule.Views;
using System;
using System.Windows;
using K.Core.Tools;
using K.Model.Requests;
using K.Model.Responses;
using K.Controls.Properties;
using System.Configuration;

namespace K.SystemInitModule.ViewModels
{
    public class UserAuthViewModel : BaseViewModel, IDialogAware
    {

        public IRegionManager regionManager;
        public IDataService dataService;
        public IDialogService dialogService;
        public event Action<IDialogResult> RequestClose;

        /// <summary>
        /// Each read of this property builds a new Lazy and a new command, so the Lazy caches
        /// nothing between reads.
        /// </summary>
        public DelegateCommand<UserAuthView> LoadCmd => new Lazy<DelegateCommand<UserAuthView>>(() =>
        {
            return new DelegateCommand<UserAuthView>(LoadMethod);
        }).Value;

        private void LoadMethod(UserAuthView obj)
        {
            // OK dereferences CurrentView for the password, the dispatcher and the focus handling,
            // so this must have run before OK is invoked.
            this.CurrentView = obj;

        }

        private UserAuthView CurrentView;

        private DelegateCommand _UpCommand;

        private DelegateCommand _OKCommand;

        private UserAuthModel _UserAuthModel;



        //进入收银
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
                this.OnPropertyChanged(nameof(UpCommand));
            }
        }
        //授权
        public DelegateCommand OKCommand
        {
            get { return _OKCommand; }
            set
            {
                if (Equals(_OKCommand, value))
                {
                    return;
                }

                _OKCommand = value;
                this.OnPropertyChanged(nameof(OKCommand));
            }
        }

        public UserAuthModel UserAuthModel
        {
            get { return _UserAuthModel; }
            set
            {
                if (Equals(_UserAuthModel, value))
                {
                    return;
                }

                _UserAuthModel = value;
                this.OnPropertyChanged(nameof(UserAuthModel));
            }
        }

        public string Title
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// The model is created before any dialog parameters arrive, so OnDialogOpened can assign
        /// into it.
        /// </summary>
        public UserAuthViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {

            this.regionManager = containerExtension.Resolve<IRegionManager>();
            this.dialogService = containerExtension.Resolve<IDialogService>();
            this.dataService = containerExtension.Resolve<IDataService>();

            this.UserAuthModel = new UserAuthModel();

            //进入收银
            this.UpCommand = new DelegateCommand(up);
            //授权
            this.OKCommand = new DelegateCommand(OK);
        }

        private string[] GetAddrInfo()
        {
            string[] ret = new string[2];
            if (!string.IsNullOrEmpty(UserAuthModel.server_name))
            {
                int index = UserAuthModel.server_name.LastIndexOf(":");
                if (index < 0)
                {
                    ret[0] = UserAuthModel.server_name;
                    ret[1] = "";
                    return ret;
                }
                ret[0] = UserAuthModel.server_name.Substring(0, index);
                ret[1] = UserAuthModel.server_name.Substring(index + 1, UserAuthModel.server_name.Length - index - 1);
            }
            else
            {
                ret = new string[] { "", "" };
            }
            return ret;
        }

        private void up()
        {
            var addrArr = GetAddrInfo();
            // Values are joined into a single key=value&... string, and ButtonResult.Yes marks
            // this as the enter-cashier path rather than a registration.
            this.RequestClose?.Invoke(new DialogResult(ButtonResult.Yes, new DialogParameters("address=" + addrArr[0] + "&port=" + addrArr[1] + "&servertype=" + UserAuthModel.server_type)));
        }

        private void OK()
        {
            // The password is read here on the UI thread, before the task starts, because WPF
            // controls cannot be read from the background thread. The control named port holds the
            // password.
            var pwd = this.CurrentView.port.PasswordStr;
            UserAuthModel.ShowWait = true;
            TaskExHelper.Run(() =>
            {
                RegisterModel request = new RegisterModel();

                request.Server_Type = UserAuthModel.server_type;
                request.Server_Name = UserAuthModel.server_name;
                request.Company_Code = UserAuthModel.company_code;
                request.Branch_Code = UserAuthModel.branch_code;
                request.Pos_Code = UserAuthModel.pos_code;
                request.auth_user_code = UserAuthModel.UserCode;
                request.auth_user_password = pwd;
                var result = this.dataService.Register(request);
                // The wait indicator is cleared as soon as Register returns, whether it succeeded
                // or failed.
                UserAuthModel.ShowWait = false;
                if (result.Code == CodeType.Success)
                {
                    // The device id is recorded only after a successful registration.
                    CheckDeviceID();
                    //修改config
                    System.Configuration.Configuration cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    // PosId in the exe config is updated only if that key already exists.
                    // RefreshSection runs either way, so later AppSettings reads reload from the
                    // file.
                    KeyValueConfigurationElement kve = (KeyValueConfigurationElement)cfa.AppSettings.Settings["PosId"];
                    if (kve != null)
                    {
                        //修改并保存
                        kve.Value = result.Data.Pos_Code;
                        cfa.Save(ConfigurationSaveMode.Modified);
                    }
                    ConfigurationManager.RefreshSection("appSettings");

                    ConfigHelper.WriteValue("PosId", result.Data.Pos_Code);
                    // The server address is stored exactly as entered, with the port still
                    // attached, not in the split form used by up.
                    ConfigHelper.WriteValue("ServerAddress", request.Server_Name);
                    ConfigHelper.WriteValue("ServerType", request.Server_Type);
                    ConfigHelper.WriteValue("Company", request.Company_Code);
                    ConfigHelper.WriteValue("Branch", request.Branch_Code);

                    ConfigHelper.WriteValue("ErpNo", result.Data.erp_no);
                    ConfigHelper.WriteValue("ErpName", result.Data.erp_name);
                    logger.Info("UserAuthView.xaml.cs-------------erpno:"+ result.Data.erp_no + "---------erpname:" + result.Data.erp_name);


                    var title = Lang.label_registered_suc;
                    var message = Lang.label_pos_no_ + result.Data.Pos_Code;
                    var text = Lang.label_go_to_cashier;
                    // The task runs off the UI thread, so showing the dialog is marshalled back
                    // through the view's dispatcher.
                    this.CurrentView.Dispatcher.Invoke(new Action(() =>
                    {
                        // The callback acts only on a Yes result. Any other result leaves this
                        // dialog open.
                        dialogService.ShowDialog("TipsDialog", new DialogParameters("icontype=success&title=" + title + "&message=" + message + "&text=" + text), (dr) =>
                        {
                            if (dr.Result == ButtonResult.Yes)
                            {
                                // The region is cleared, this dialog closes with a null result,
                                // and only then is the init-success event published.
                                this.regionManager.Regions["MainViewRegion"].RemoveAll();
                                this.RequestClose?.Invoke(null);
                                eventAggregator.GetEvent<SystemInitSuccessEvent>().Publish();
                            }

                        });
                    }));
                }
                else
                {
                    this.CurrentView.Dispatcher.Invoke(new Action(() =>
                    {
                        // On failure a non-modal tip is shown. Its callback clears the password
                        // box and selects the server field for another try.
                        dialogService.Show("TipsDialog", new DialogParameters("icontype=fail&title=" + Lang.tip_authorization_fail + "&message=" + result.Message + "&text=" + Lang.bt_ok), o =>
                        {
                            this.CurrentView.port.Text = null;
                            this.CurrentView.server.Focus();
                            this.CurrentView.server.SelectAll();
                        });
                    }));
                }
            });
        }

        /// <summary>
        /// Writes the MAC under the HKCU device-id key only when no value is stored yet, so an
        /// existing id is kept. Registry errors are logged and swallowed, so registration continues
        /// even if this step fails.
        /// </summary>
        private void CheckDeviceID()
        {
            try
            {
                //首次登录，保存终端号
                RegistryHelper registryUser = new RegistryHelper();
                string DeviceID = registryUser.GetValue(RegistryHelper.KeyType.HKCU, GlobalClass.RegistryDeviceIdKey, GlobalClass.RegistryDeviceName);
                logger.Info("————————————SetMerchantView注册表读取为：" + DeviceID + "————————————");
                if (String.IsNullOrEmpty(DeviceID) == true)
                {
                    string test = GlobalClass.MAC;
                    registryUser.SetValue(RegistryHelper.KeyType.HKCU, GlobalClass.RegistryDeviceIdKey, GlobalClass.RegistryDeviceName, test);
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "读写注册表错误");
            }
        }


        #region 对话框处理

        public bool CanCloseDialog()
        {
            // Closing is never blocked.
            return true;
        }

        public void OnDialogClosed()
        {

        }

        /// <summary>
        /// The keys read here must match the names the opening caller passes. Each value is copied
        /// into the model, which the register request and GetAddrInfo later read.
        /// </summary>
        public void OnDialogOpened(IDialogParameters parameters)
        {
            UserAuthModel.server_type = parameters.GetValue<string>("server_type");
            UserAuthModel.server_name = parameters.GetValue<string>("server_name");
            UserAuthModel.company_code = parameters.GetValue<string>("company_code");
            UserAuthModel.branch_code = parameters.GetValue<string>("branch_code");
            UserAuthModel.pos_code = parameters.GetValue<string>("pos_code");

        }
        #endregion
    }
}
