/*
 * Backs the serial-port barcode scanner settings dialog. It offers fixed choices for port, baud
 * rate, parity, data bits and stop bits, reads the stored selections from configuration and writes
 * them back on save. The constructor fills the option lists. LoadCmd must run next: it reads five
 * config keys into the selected-text properties and snapshots them in OldScanData. SaveCmd
 * validates and writes the same keys, reinitialises devices through DeviceHelper and refreshes the
 * snapshot. ReturnCmd compares the snapshot with the current selections as JSON and asks the user
 * to save before closing if they differ.
 */
using J.Core.Commands;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.CashierModule.Helpers;
using K.CashierModule.Views;
using K.Core.Common;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using System;
using System.Collections.ObjectModel;

namespace K.CashierModule.ViewModels.Dialogs.SettingView
{
    /// <summary>
    /// Implements IDialogAware so the dialog service can host it. The dialog closes only when
    /// RequestClose is raised.
    /// </summary>
    public class Setting_ScanViewModel : BaseViewModel, IDialogAware
    {
        IDataService dataService;
        IDialogService dialogService;
        #region 适用功能
        private bool isOpenDyncPrice = false;
        public bool IsOpenDyncPrice
        {
            get { return isOpenDyncPrice; }
            set
            {
                isOpenDyncPrice = value;
                OnPropertyChanged("IsOpenDyncPrice");
            }
        }

        private bool isOpenCashBox = false;
        public bool IsOpenCashBox
        {
            get { return isOpenCashBox; }
            set
            {
                isOpenCashBox = value;
                OnPropertyChanged("IsOpenCashBox");
            }
        }


        private ObservableCollection<string> displayInfo = new ObservableCollection<string>();
        public ObservableCollection<string> DisplayInfo
        {
            get { return displayInfo; }
            set
            {
                displayInfo = value;
                OnPropertyChanged("DisplayInfo");
            }
        }

        private string displayInfoTxt;
        public string DisplayInfoTxt
        {
            get { return displayInfoTxt; }
            set
            {
                displayInfoTxt = value;
                OnPropertyChanged("DisplayInfoTxt");
            }
        }
        #endregion 

        #region 串口设置
        /// <summary>
        /// Port names offered to the user. The constructor fills this once from
        /// CommHelper.GetComList(), and nothing in this class refreshes it afterwards.
        /// </summary>
        private ObservableCollection<string> comList = new ObservableCollection<string>();
        public ObservableCollection<string> ComList
        {
            get { return comList; }
            set
            {
                comList = value;
                OnPropertyChanged("ComList");
            }
        }

        /// <summary>
        /// The selected port. SaveMethod treats the value Lang.label_none as no scanner and skips
        /// the checks on the other fields.
        /// </summary>
        private string comListTxt;
        public string ComListTxt
        {
            get { return comListTxt; }
            set
            {
                comListTxt = value;
                OnPropertyChanged("ComListTxt");
            }
        }

        private ObservableCollection<string> baudRateList = new ObservableCollection<string>();
        public ObservableCollection<string> BaudRateList
        {
            get { return baudRateList; }
            set
            {
                baudRateList = value;
                OnPropertyChanged("BaudRateList");
            }
        }

        private string baudRateTxt;
        public string BaudRateTxt
        {
            get { return baudRateTxt; }
            set
            {
                baudRateTxt = value;
                OnPropertyChanged("BaudRateTxt");
            }
        }

        private ObservableCollection<string> parityList = new ObservableCollection<string>();
        public ObservableCollection<string> ParityList
        {
            get { return parityList; }
            set
            {
                parityList = value;
                OnPropertyChanged("ParityList");

            }
        }
        private string parityTxt;
        public string ParityTxt
        {
            get { return parityTxt; }
            set
            {
                parityTxt = value;
                OnPropertyChanged("ParityTxt");
            }
        }

        private ObservableCollection<string> dataBitsList = new ObservableCollection<string>();
        public ObservableCollection<string> DataBitsList
        {
            get { return dataBitsList; }
            set
            {
                dataBitsList = value;
                OnPropertyChanged("DataBitsList");
            }
        }
        private string dataBitsTxt;
        public string DataBitsTxt
        {
            get { return dataBitsTxt; }
            set
            {
                dataBitsTxt = value;
                OnPropertyChanged("DataBitsTxt");
            }
        }

        private ObservableCollection<string> stopBitsList = new ObservableCollection<string>();
        public ObservableCollection<string> StopBitsList
        {
            get { return stopBitsList; }
            set
            {
                stopBitsList = value;
                OnPropertyChanged("StopBitsList");
            }
        }

        private string stopBitsTxt;
        public string StopBitsTxt
        {
            get { return stopBitsTxt; }
            set
            {
                stopBitsTxt = value;
                OnPropertyChanged("StopBitsTxt");
            }
        }
        #endregion 
        public string Title => "串口扫码枪设置";

        public event Action<IDialogResult> RequestClose;
        public DelegateCommand LoadCmd { get; set; }
        public DelegateCommand ReturnCmd { get; set; }
        public DelegateCommand SaveCmd { get; set; }

        /// <summary>
        /// Snapshot of the selections as last loaded or saved, which CloseMethod compares against
        /// to detect unsaved edits. It is an empty ScanInfo until LoadMethod runs.
        /// </summary>
        ScanInfo OldScanData = new ScanInfo();
        public Setting_ScanViewModel(IContainerExtension containerExtension)
          : base(containerExtension)
        {
            dataService = containerExtension.Resolve<IDataService>();
            dialogService = containerExtension.Resolve<IDialogService>();
            LoadCmd = new DelegateCommand(LoadMethod);
            ReturnCmd = new DelegateCommand(CloseMethod);
            SaveCmd = new DelegateCommand(SaveMethod);
            #region 设置常规数据
            #region 串口
            // ComList goes through its setter, which replaces the collection and notifies the
            // view. The other lists keep the instances created at field initialisation and are
            // filled in place, and ObservableCollection raises its own change notifications.
            ComList = new ObservableCollection<string>(CommHelper.GetComList());
            // Baud rates are held as strings because the selection and the config values are
            // strings. For example, choosing 9600 saves "9600" under scanbaudRate.
            baudRateList.Add("1200");
            baudRateList.Add("2400");
            baudRateList.Add("4800");
            baudRateList.Add("9600");
            baudRateList.Add("14400");
            baudRateList.Add("19200");
            baudRateList.Add("38400");
            baudRateList.Add("56000");
            baudRateList.Add("57600");
            baudRateList.Add("115200");
            baudRateList.Add("128000");

            // Parity, data-bit and stop-bit options are plain numeric strings that are written to
            // config unchanged.
            parityList.Add("0");
            parityList.Add("1");
            parityList.Add("2");
            parityList.Add("3");
            parityList.Add("4");

            dataBitsList.Add("5");
            dataBitsList.Add("6");
            dataBitsList.Add("7");
            dataBitsList.Add("8");

            stopBitsList.Add("0");
            stopBitsList.Add("1");
            stopBitsList.Add("2");
            stopBitsList.Add("3");
            #endregion
            #endregion

        }
        private void LoadData()
        {
        }

        private void LoadMethod()
        {
            #region 串口
            // These keys must match the ones written in SaveMethod, or a saved setting would not
            // be read back.
            ComListTxt = ConfigHelper.ReadValue("scanPort");
            BaudRateTxt = ConfigHelper.ReadValue("scanbaudRate");
            ParityTxt = ConfigHelper.ReadValue("scanparity");
            DataBitsTxt = ConfigHelper.ReadValue("scandataBits");
            StopBitsTxt = ConfigHelper.ReadValue("scanstopBits");

            // The snapshot is taken only after all five properties are set. Taken earlier,
            // CloseMethod would see a difference straight away and prompt to save.
            OldScanData = GetScanData();
            #endregion
        }
        /// <summary>
        /// Builds a ScanInfo from the five current selections. is_open is always "1", so it never
        /// affects the change detection in CloseMethod.
        /// </summary>
        private ScanInfo GetScanData()
        {
            ScanInfo info = new ScanInfo
            {
                is_open = "1",
                port = ComListTxt,
                baudRate = BaudRateTxt,
                parity = ParityTxt,
                dataBits = DataBitsTxt,
                stopBits = StopBitsTxt
            };
            return info;
        }
        private void CloseMethod()
        {

            // Both states go through the same serializer, so any difference in the JSON text means
            // a field changed. For example, changing BaudRateTxt from "9600" to "115200" makes the
            // strings differ and triggers the prompt.
            var oldInfo = JsonConvert.SerializeObject(OldScanData);
            var newInfo = JsonConvert.SerializeObject(GetScanData());

            if (newInfo != oldInfo)
            {
                // The save prompt is modal. A Yes result saves through SaveMethod, and any other
                // result closes without saving.
                dialogService.ShowDialog(typeof(PosSaveView).Name, new DialogParameters($"text={Lang.label_save_tip}&msg={Lang.tip_current_guest_display_settings_modified_save}"), (IDialogResult dr) =>
                 {
                     if (dr.Result == ButtonResult.Yes)
                     {
                         SaveMethod();
                     }
                     else
                     {
                         // Closes with no dialog result, so the caller receives null.
                         RequestClose?.Invoke(null);
                     }
                 });
            }
            else
            {
                RequestClose?.Invoke(null);
            }

        }
        /// <summary>
        /// Shows a non-modal InfoDialog with the given icon and message. It is used for both the
        /// failure and the success feedback of SaveMethod.
        /// </summary>
        private void SetTopTips(IconTypes iconType, string msg)
        {
            dialogService.Show("InfoDialog", new DialogParameters($"icontype={iconType}&message={msg}"), null);
        }
        /// <summary>
        /// When a port other than Lang.label_none is chosen, every other field must be filled. The
        /// checks run in order and each overwrites tipinfo, so only the last missing field is
        /// reported. With baud rate and stop bits both empty, the message names the stop bit.
        /// </summary>
        private void SaveMethod()
        {
            #region 串口
            if (ComListTxt != Lang.label_none)
            {
                var tipinfo = string.Empty;
                if (string.IsNullOrEmpty(BaudRateTxt))
                {
                    tipinfo = Lang.tip_select_a_baud_rate;
                }
                if (string.IsNullOrEmpty(ParityTxt))
                {
                    tipinfo = Lang.tip_select_check_digit;
                }
                if (string.IsNullOrEmpty(DataBitsTxt))
                {
                    tipinfo = Lang.tip_select_data_bits;
                }
                if (string.IsNullOrEmpty(StopBitsTxt))
                {
                    tipinfo = Lang.tip_select_stop_bit;
                }
                // A non-empty tip returns before anything is written, so a failed save leaves both
                // the configuration and the snapshot as they were.
                if (!string.IsNullOrEmpty(tipinfo))
                {
                    SetTopTips(IconTypes.fail, Lang.tip_save_fail + "，" + tipinfo);
                    return;
                }
            }
            // With no port chosen, validation is skipped and the other values are written as they
            // stand, empty ones included.
            ConfigHelper.WriteValue("scanPort", ComListTxt);
            ConfigHelper.WriteValue("scanbaudRate", BaudRateTxt);
            ConfigHelper.WriteValue("scanparity", ParityTxt);
            ConfigHelper.WriteValue("scandataBits", DataBitsTxt);
            ConfigHelper.WriteValue("scanstopBits", StopBitsTxt);
            // InitDevice runs only after all five keys have been written.
            containerExtension.Resolve<DeviceHelper>().InitDevice();
            SetTopTips(IconTypes.success, Lang.tip_save_suc);
            // Refreshing the snapshot means a later Return closes directly instead of prompting
            // again for the values just saved.
            OldScanData = GetScanData();

            #endregion
        }

        /// <summary>
        /// Closing is never vetoed here. Unsaved changes are handled in CloseMethod before
        /// RequestClose is raised.
        /// </summary>
        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
    }
}
