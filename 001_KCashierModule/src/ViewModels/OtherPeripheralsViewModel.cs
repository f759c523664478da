/*
 * View model for the other-device settings page. It reads the settings from the data service with
 * operate "100" into Model, lets the user edit them through Model and IsOpenNfc, and writes them
 * back with operate "200". A JSON copy of Model, taken on load and again after each successful
 * save, lets HasChanged detect unsaved edits. A successful save also copies the display and video
 * settings into GlobalClass.Setting and publishes UpdateVideoSuperposerSetting. The scan and card
 * settings open as separate dialogs.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Views;
using K.CashierModule.Views.Dialogs.SettingView;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Events;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;

namespace K.CashierModule.ViewModels
{
    /// <summary>
    /// 其他外设设置：视频采集设备、支付宝闪付射频卡，并可打开扫码枪、读卡器设置
    /// </summary>
    public class OtherPeripheralsViewModel : BaseViewModel
    {
        private IDataService dataService;
        private IDialogService dialogService;

        /// <summary>
        /// 加载时的设置（JSON），用于判断是否有改动
        /// </summary>
        private string oldSetting;

        /// <summary>
        /// 其他设备设置
        /// </summary>
        public OtherDeviceDataModel Model { get; set; }

        private bool isOpenNfc;
        /// <summary>
        /// 是否开启支付宝闪付射频卡
        /// </summary>
        public bool IsOpenNfc
        {
            get { return isOpenNfc; }
            set { isOpenNfc = value; OnPropertyChanged(); }
        }

        public DelegateCommand ShowScanCommand { get; set; }
        public DelegateCommand ShowCardCommand { get; set; }
        public DelegateCommand IsOpenNfcCommand { get; set; }
        public DelegateCommand SaveCommand { get; set; }

        public OtherPeripheralsViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            // Both child objects start non-null, so IsOpenNfcCommand and loadData can use
            // alipay_nfc even when loading fails.
            Model = new OtherDeviceDataModel { video_device = new VideoSupInfo(), alipay_nfc = new AlipayNfcInfo() };
            ShowScanCommand = new DelegateCommand(() => dialogService.ShowDialog(nameof(Setting_ScanView), new DialogParameters(), null));
            ShowCardCommand = new DelegateCommand(() => dialogService.ShowDialog("BaseDialog", new DialogParameters($"viewname={nameof(CardView)}"), null));
            // The bound bool reaches Model only when this command runs: true gives "1", false
            // gives "0". Setting IsOpenNfc alone leaves Model unchanged.
            IsOpenNfcCommand = new DelegateCommand(() => { Model.alipay_nfc.is_open = IsOpenNfc ? "1" : "0"; });
            SaveCommand = new DelegateCommand(Save);
        }

        /// <summary>
        /// 读取其他设备设置
        /// </summary>
        public void loadData()
        {
            var result = dataService.OtherDevice(new OtherDeviceModel { token = GlobalClass.User.Token, operate = "100" });
            // A response that fails or has no data keeps the current Model, and the lines below
            // still run on it.
            if (result != null && result.Code == CodeType.Success && result.Data != null)
            {
                Model = result.Data;
                // The server may leave either child object out, so both are filled in before
                // anything reads them.
                if (Model.video_device == null) Model.video_device = new VideoSupInfo();
                if (Model.alipay_nfc == null) Model.alipay_nfc = new AlipayNfcInfo();
                OnPropertyChanged(nameof(Model));
            }
            // Copies "1" from Model into the toggle. Any other value, including null, shows it as
            // off.
            IsOpenNfc = Model.alipay_nfc.is_open == "1";
            // The snapshot is taken after the child objects are filled, so HasChanged compares two
            // Models in the same shape.
            oldSetting = JsonConvert.SerializeObject(Model);
        }

        /// <summary>
        /// 设置是否有改动
        /// </summary>
        public bool HasChanged()
        {
            // Returns false until loadData has taken a snapshot.
            return oldSetting != null && oldSetting != JsonConvert.SerializeObject(Model);
        }

        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            // The whole Model goes out as a JSON string in req_data.
            var result = dataService.OtherDevice(new OtherDeviceModel { token = GlobalClass.User.Token, operate = "200", req_data = JsonConvert.SerializeObject(Model) });
            if (result != null && result.Code == CodeType.Success)
            {
                // Copies the saved cust_display value into the global setting field, which is
                // named cust_dispay.
                GlobalClass.Setting.cust_dispay = Model.cust_display;
                GlobalClass.Setting.video_device = Model.video_device;
                eventAggregator.GetEvent<CommonEvent>().Publish(EventsType.UpdateVideoSuperposerSetting.ToString());
                // The snapshot is refreshed only on success. After a failed save, HasChanged keeps
                // reporting the edits.
                oldSetting = JsonConvert.SerializeObject(Model);
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=success&title={Lang.label_tips}&message={Lang.tip_save_suc}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
            }
            else
            {
                // A null result leaves the message empty in the failure tip.
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_tips}&message={result?.Message}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
            }
        }
    }
}
