/*
 * Collects the merchant, store and POS identifiers for the selected server type and prefills them
 * from one of three sources. OnNavigatedTo reads the address, port and servertype handed over by
 * the previous step. For saas it swaps in a fixed address and port chosen by run mode. It then
 * fills the fields from GlobalClass.ShareSetting, from the local configuration on reinitialize, or
 * from the register service through LoadData. Up returns to the server page for erp or the type
 * page for saas, carrying the address and port back so the server page can restore them.
 */
using K.CashierModule.ViewModels;
using K.CashierModule.Views;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Core.Common;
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
using System.Windows;

namespace K.SystemInitModule.ViewModels
{
    public class SetMerchantViewModel : BaseViewModel, INavigationAware
    {
        #region 参数
        /// <summary>
        /// Resolved once in the constructor and used by navigation, dialogs and the register
        /// lookup.
        /// </summary>
        public IRegionManager regionManager;
        public IDialogService dialogService;
        public IDataService dataService;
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
        private double _fontSize_40_32;
        public double FontSize_40_32
        {
            get { return _fontSize_40_32; }
            set
            {
                if (_fontSize_40_32 == value)
                {
                    return;
                }
                _fontSize_40_32 = value;
                OnPropertyChanged("FontSize_40_32");
            }
        }
        private SetMerchantModel _SetMerchantModel;
        public SetMerchantModel SetMerchantModel
        {
            get { return _SetMerchantModel; }
            set
            {
                if (Equals(_SetMerchantModel, value))
                {
                    return;
                }
                _SetMerchantModel = value;
                OnPropertyChanged("SetMerchantModel");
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
        #endregion

        #region 初始化

        public SetMerchantViewModel(IContainerExtension containerExtension)
            : base(containerExtension)
        {
            // The version line is formatted with the current year, so it changes only when a new
            // instance is built.
            VersionMsg = string.Format(Lang.tip_version_info3, DateTime.Now.Date.Year);
            // Starting value only: LoadData calls SetFontsize, which may lower it to 30.
            FontSize_40_32 = 40;
            regionManager = containerExtension.Resolve<IRegionManager>();
            dialogService = containerExtension.Resolve<IDialogService>();
            dataService = containerExtension.Resolve<IDataService>();

            // The model is created once here; OnNavigatedTo and LoadData change its properties in
            // place rather than replacing it.
            SetMerchantModel = new SetMerchantModel();
            UpCommand = new DelegateCommand(Up);
            DownCommand = new DelegateCommand(Down);
        }

        #endregion

        #region 命令事件

        /// <summary>
        /// 加载数据
        /// </summary>
        private void LoadData()
        {
            // Maps the model's Type to the code the register service expects: "erp" gives "2" and
            // "saas" gives "1". Any other Type leaves the code empty and sends the request anyway.
            SetFontsize();
            string type = string.Empty;
            switch (SetMerchantModel.Type)
            {
                case "erp":
                    type = "2";
                    break;
                case "saas":
                    type = "1";
                    break;
            }
            //获取机号
            Response<RegisterData> res = dataService.GetRegisterModel(type, 1000);
            // On a missing response or a non-success code the fields keep what OnNavigatedTo
            // already set, which is an empty Merchant and Store. SrcPosId copies the fetched PosId
            // so the original number stays available after the user edits PosId.
            if (res != null && res.Code == CodeType.Success)
            {
                SetMerchantModel.Store = res.Data?.brh_no;
                SetMerchantModel.PosId = res?.Data?.pos_code;
                SetMerchantModel.SrcPosId = SetMerchantModel.PosId;
                // Only an auto value of exactly "1" locks the fields; null Data, a null auto or
                // any other value leaves them manual.
                if (res?.Data?.auto == "1")
                {
                    SetMerchantModel.IsManual = false;
                }
                else
                {
                    SetMerchantModel.IsManual = true;
                }
            }
        }

        /// <summary>
        /// Only the zh language on a primary screen at most 1024 pixels wide gets 30. For example
        /// zh at 1024 gives 30, zh at 1280 gives 40, and any other language gives 40 at any width.
        /// </summary>
        private void SetFontsize()
        {
            if (GlobalClass.Lang.ToString() == Langs.zh.ToString())
            {
                if (SystemParameters.PrimaryScreenWidth <= 1024)
                {
                    FontSize_40_32 = 30;
                }
                else
                {
                    FontSize_40_32 = 40;
                }
            }
            else
            {
                FontSize_40_32 = 40;
            }
        }

        /// <summary>
        /// 提示框
        /// </summary>
        /// <param name="iconType"></param>
        /// <param name="msg"></param>
        public void SetTopTips(IconTypes iconType, string msg)
        {
            // The icon and message are packed into a query-style string that the dialog parameters
            // parse back into icontype and message.
            DialogParameters @params = new DialogParameters(string.Format("icontype={0}&message={1}", iconType, msg));
            dialogService.Show("InfoDialog", @params, null);
        }

        /// <summary>
        /// For erp, the address, port and btnIsEnabled=true are sent back with isback=1, so
        /// SetServerView restores the inputs and enables its button instead of reading
        /// configuration. Saas skipped the server page, so it goes back to the type page. Any other
        /// Type does nothing.
        /// </summary>
        private void Up()
        {
            string type = SetMerchantModel.Type;
            switch (type)
            {
                case "erp":
                    regionManager.RequestNavigate("MainViewRegion", nameof(SetServerView), new NavigationParameters("isback=1&address=" + SetMerchantModel.Address + "&port=" + SetMerchantModel.Port + "&btnIsEnabled=true"));
                    break;
                case "saas":
                    regionManager.RequestNavigate("MainViewRegion", nameof(SetTypeView), new NavigationParameters("isback=1"));
                    break;
            }
        }

        private void Down()
        {
        }

        #endregion

        #region 接口方法
        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Both are null when the previous step sent no address or port; for saas they are
            // overwritten just below.
            SetMerchantModel.Address = navigationContext.Parameters.GetValue<string>("address");
            SetMerchantModel.Port = navigationContext.Parameters.GetValue<string>("port");

            // A missing servertype reads as 0 and is treated like any value other than 1, which
            // selects erp.
            int servertype = navigationContext.Parameters.GetValue<int>("servertype");

            // Merchant and Store are cleared on every arrival so values from an earlier visit do
            // not carry over; PosId and IsManual are not cleared here.
            SetMerchantModel.Merchant = "";
            SetMerchantModel.Store = "";
            // For saas the address comes from the Runmode setting rather than from the navigation
            // parameters. An unrecognised run mode gets the same address as prod.
            if (servertype == 1)
            {
                SetMerchantModel.Type = Core.Definition.EnumDef.ServerType.saas.ToString();
                switch (ConfigHelper.ReadValue("Runmode").Trim())
                {
                    case "dev":
                        SetMerchantModel.Address = "https://retail-admin-dev.example";//开发
                        break;
                    case "test":
                        SetMerchantModel.Address = "https://retail-admin-test.example";// 测试
                        break;
                    case "pre":
                        SetMerchantModel.Address = "https://retail-admin-pre.example";// 预生产
                        break;
                    case "prod":
                        SetMerchantModel.Address = "https://retail-api.example";// 生产
                        break;
                    default:
                        SetMerchantModel.Address = "https://retail-api.example";// 生产
                        break;
                }
                // Saas always uses this port, whatever port the caller sent.
                SetMerchantModel.Port = "80";
            }
            else
            {
                SetMerchantModel.Type = Core.Definition.EnumDef.ServerType.erp.ToString();
            }

            // Read here but used only in the configuration branch below.
            string erpNo = ConfigHelper.ReadValue("ErpNo");

            //绑定分享编码
            if (GlobalClass.ShareSetting != null && !string.IsNullOrEmpty(GlobalClass.ShareSetting.server_type))
            {
                // A shared setting fills the fields only when its server_type agrees with the
                // current servertype: "1" for saas and "2" for erp. For saas it also supplies the
                // merchant. The return skips LoadData, so the register service is not called.
                if (GlobalClass.ShareSetting.server_type == "1" && servertype == 1)
                {
                    SetMerchantModel.Merchant = GlobalClass.ShareSetting.parent_company_no;
                    SetMerchantModel.Store = GlobalClass.ShareSetting.brh_no;
                    SetMerchantModel.PosId = GlobalClass.ShareSetting.mac_no;
                    SetMerchantModel.SrcPosId = SetMerchantModel.PosId;
                    SetMerchantModel.IsManual = false;
                    SetMerchantModel.IsTextSelectAll = true;
                    return;
                }

                // The erp case sets no merchant, so Merchant stays empty as cleared above.
                if (GlobalClass.ShareSetting.server_type == "2" && servertype == 2)
                {
                    SetMerchantModel.Store = GlobalClass.ShareSetting.brh_no;
                    SetMerchantModel.PosId = GlobalClass.ShareSetting.mac_no;
                    SetMerchantModel.SrcPosId = SetMerchantModel.PosId;
                    SetMerchantModel.IsManual = false;
                    SetMerchantModel.IsTextSelectAll = true;
                    return;
                }
                // A shared setting whose type does not match the current page falls back to the
                // register service.
                LoadData();
            }
            else
            {
                // On reinitialize, only saas with one of the two listed ErpNo values takes Branch,
                // PosId and ShopAdmin from the configuration. Every other combination falls
                // through to LoadData.
                if (ConfigHelper.ReadValue("IsReinitialize") == "1")
                {
                    if (erpNo == "yunfan" || erpNo == "yunjing")
                    {
                        if (servertype == 1)
                        {
                            //绑定配置文件
                            SetMerchantModel.Store = ConfigHelper.ReadValue("Branch");
                            SetMerchantModel.PosId = ConfigHelper.ReadValue("PosId");
                            SetMerchantModel.Merchant = ConfigHelper.ReadValue("ShopAdmin");
                            SetMerchantModel.IsManual = false;
                            SetMerchantModel.IsTextSelectAll = true;
                            return;
                        }
                    }
                }
                //无缓存或erp类型
                LoadData();
            }
        }

        /// <summary>
        /// Returning false tells the region not to reuse this instance, so each visit builds a new
        /// view model and runs the constructor again.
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
