/*
 * Customer display settings dialog. When it opens, it reads the whole other-device settings from
 * the server (operate "100") and shows their cust_display part. Save writes the edited display
 * back inside the same settings object (operate "200", sent as JSON). On success, Save copies it
 * to GlobalClass.Setting and closes with OK; on failure it shows a tip dialog. The test command
 * sends a zero amount to the display using the chosen type.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;

namespace K.CashierModule.ViewModels.Dialogs.SettingView
{
    /// <summary>
    /// 客显设置：读取、测试、保存客显（其它设备设置中的 cust_display）
    /// </summary>
    public class Setting_CustomerDisplayViewModel : BaseViewModel, IDialogAware
    {
        private IDataService dataService;
        private IDialogService dialogService;
        /// <summary>
        /// The Print service also drives the customer display, which the test command uses.
        /// </summary>
        private Print printService;
        /// <summary>
        /// Holds the full other-device settings read when the dialog opened, so Save sends the
        /// other devices' values back unchanged with the new display.
        /// </summary>
        private OtherDeviceDataModel setting;

        public event Action<IDialogResult> RequestClose;

        public string Title => "客显设置";

        /// <summary>
        /// 客显设置
        /// </summary>
        public DisplayInfo Display { get; set; } = new DisplayInfo();

        public DelegateCommand TestCommand { get; set; }
        public DelegateCommand SaveCommand { get; set; }
        public DelegateCommand CloseCommand { get; set; }

        public Setting_CustomerDisplayViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            printService = containerExtension.Resolve<Print>();
            // The test sends "0.00" with empty text fields, using the currently chosen display
            // type.
            TestCommand = new DelegateCommand(() => printService.CustomDisplay("0.00", "", "", "", "", "", Display.type));
            SaveCommand = new DelegateCommand(Save);
            CloseCommand = new DelegateCommand(() => RequestClose?.Invoke(null));
        }

        private void Save()
        {
            // When the initial read failed, a new settings object is created, so only cust_display
            // is filled in the request.
            setting = setting ?? new OtherDeviceDataModel();
            setting.cust_display = Display;
            // The whole settings object is serialized to JSON and sent as req_data.
            var result = dataService.OtherDevice(new OtherDeviceModel { token = GlobalClass.User.Token, operate = "200", req_data = JsonConvert.SerializeObject(setting) });
            if (result != null && result.Code == CodeType.Success)
            {
                // The global copy is updated only after the server accepts, so a failed save
                // leaves the running display settings unchanged.
                GlobalClass.Setting.cust_dispay = Display;
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK));
            }
            else
            {
                // The dialog stays open on failure; the tip shows the server message, which is
                // empty when no response came back.
                dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.label_tips}&message={result?.Message}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
            }
        }

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // When the read fails, Display keeps its default and setting stays null until Save
            // creates it.
            var result = dataService.OtherDevice(new OtherDeviceModel { token = GlobalClass.User.Token, operate = "100" });
            if (result != null && result.Code == CodeType.Success && result.Data != null)
            {
                setting = result.Data;
                Display = result.Data.cust_display ?? new DisplayInfo();
                // The Display property raises no notification of its own, so the change is
                // announced here to refresh the bound fields.
                OnPropertyChanged(nameof(Display));
            }
        }
    }
}
