using J.Core.Commands;
using J.Core.Events;
using J.Core.Ioc;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Helpers;
using K.CashierModule.Models;
using K.CashierModule.Views;
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.Events;
using K.Core.Tools;
using K.Core.ViewModels;
using K.Model.Requests;
using K.Model.Responses;
using K.Service;
using Newtonsoft.Json;
using NLog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Forms;
using Timer = System.Timers.Timer;

namespace K.CashierModule.ViewModels
{
    public class PrintViewModel : BaseViewModel
    {
        /// <summary>
        /// USB device helper, created on first use by Test or Save when the selected port entry
        /// contains "Lpt" or "HID", and reused by later calls on this instance.
        /// </summary>
        private libUsbContorl.UsbOperation NewUsb;
        public IDialogService dialogService;
        private IDataService dataService;
        private IWeighService weighService;

        public bool IsLoad { get; set; }
        public PrintModel PrintModel { get; set; }
        public ComPrintModel ComPrintM { get; set; }
        /// <summary>
        /// Each read of this property builds a new Lazy and takes its Value at once, so every get
        /// returns a fresh DelegateCommand; the Lazy caches nothing between reads.
        /// </summary>
        public DelegateCommand LoadCmd
        {
            get
            {
                return new Lazy<DelegateCommand>(() =>
                {
                    return new DelegateCommand(LoadMethod);
                }).Value;
            }
        }

        public DelegateCommand<object> SearchCommand { get; set; }
        public DelegateCommand<object> TestCommand { get; set; }
        public DelegateCommand<object> SaveCommand { get; set; }

        public DelegateCommand<object> SavePrintSettingCommand { get; set; }

        public DelegateCommand PrintDeliveryOrderTipCmd { get; set; }

        private bool oldCheckDrivePrint;

        /// <summary>
        /// Printer name last loaded from or saved to config, or empty when none; GetUserPrintList
        /// pre-checks the installed printer with this exact name, and CheckUsbPrint_interval
        /// compares the current selection against it.
        /// </summary>
        string oldISUsbCheckName = string.Empty;

        /// <summary>
        /// Delivery-order and saleman flags as last loaded from the server or saved by
        /// SavePrintSetting; HasChanged_PrintInterval compares against them and RegistPrintSett
        /// restores them.
        /// </summary>
        bool oldPrintDeliveryOrder;

        bool oldPrintSalemanAndGroup;

        /// <summary>
        /// The services are resolved before LoadData runs, because LoadData calls dataService
        /// directly and the server query happens during construction.
        /// </summary>
        public PrintViewModel(IContainerExtension containerExtension) : base(containerExtension)
        {
            PrintModel = new PrintModel();
            ComPrintM = new ComPrintModel();
            dialogService = containerExtension.Resolve<IDialogService>();
            dataService = containerExtension.Resolve<IDataService>();
            weighService = containerExtension.Resolve<IWeighService>();
            SearchCommand = new DelegateCommand<object>(Search);
            TestCommand = new DelegateCommand<object>(Test);
            SaveCommand = new DelegateCommand<object>(Save);

            SavePrintSettingCommand = new DelegateCommand<object>(SavePrintSetting);
            PrintDeliveryOrderTipCmd = new DelegateCommand(PrintDeliveryOrderTip);

            LoadData();
        }

        /// <summary>
        /// 页面加载事件
        /// </summary>
        private void LoadMethod()
        {
            // Snapshot of the driver-print flag when the page loads. SavePrintSetting compares
            // against it, rewrites PrintType only when the flag has changed, and then refreshes it.
            oldCheckDrivePrint = PrintModel.EnabedDrivePrint;

        }

        /// <summary>
        /// 加载数据
        /// </summary>
        public void LoadData()
        {
            // Adds a right margin to tab items only on small screens with the Chinese UI language.
            if (IsSamllRes && GlobalClass.Lang == Langs.zh)
            {
                PrintModel.TabItemMargin = new System.Windows.Thickness(0, 0, 40, 0);
            }

            //初始化页面选项
            var printType = ConfigHelper.ReadValue("PrintType");
            // Only a stored type of "Drv" turns driver printing on here; a non-empty text_print
            // from the server can still override it further down.
            if (printType == "Drv")
                PrintModel.EnabedDrivePrint = true;
            else
                PrintModel.EnabedDrivePrint = false;
            // Every branch clears UsbPrintList, and only "Usb" puts back the stored printer as one
            // checked entry; the full installed list appears only after a Usb search.
            switch (printType)
            {
                case "Usb":
                    {
                        PrintModel.UsbPrintList.Clear();

                        var usbName = ConfigHelper.ReadValue("PrintName");
                        if (!string.IsNullOrWhiteSpace(usbName))
                        {
                            PrintModel.UsbPrintList.Add(new UsbPrint() { Name = usbName, Check = true });
                            oldISUsbCheckName = usbName;
                        }
                        // For the Usb type, PrintCom in config is overwritten with the localized
                        // "none" label, so the port selector below shows no port.
                        ConfigHelper.WriteValue("PrintCom", K.Controls.Properties.Lang.label_none);

                        break;
                    }

                case "Drv":
                    {
                        PrintModel.UsbPrintList.Clear();
                        // Unlike RegistPrintInter, which treats Usb and Drv alike, the Drv case
                        // does not restore the stored printer name into the list.
                        oldISUsbCheckName = string.Empty;
                        break;
                    }
                case "Com":
                case "Lpt":
                    {
                        PrintModel.UsbPrintList.Clear();
                        oldISUsbCheckName = string.Empty;
                        break;
                    }
                default:
                    {
                        PrintModel.UsbPrintList.Clear();
                        oldISUsbCheckName = string.Empty;
                        // 网口打印机：PrintName 为 "IP:端口"
                        if (printType == "Net")
                        {
                            // The network printer is stored as "host:port", e.g. "a:9100" splits
                            // into Ip "a" and Port "9100"; a value without a colon keeps the whole
                            // text as Ip and defaults Port to "9100".
                            var address = ConfigHelper.ReadValue("PrintName").Split(':');
                            PrintModel.WanPrint = new WanPrint { Ip = address[0], Port = address.Length > 1 ? address[1] : "9100" };
                        }
                        break;
                    }
            }


            // The port list is the system's serial ports followed by the fixed entries USB-HID and
            // Lpt1 to Lpt4; Test and Save switch the type to "Lpt" for any entry containing "Lpt"
            // or "HID".
            ComPrintM.ComList = new ObservableCollection<string>(CommHelper.GetComList());
            ComPrintM.ComList.Add("USB-HID");
            ComPrintM.ComList.Add("Lpt1");
            ComPrintM.ComList.Add("Lpt2");
            ComPrintM.ComList.Add("Lpt3");
            ComPrintM.ComList.Add("Lpt4");
            // These option lists hold display strings only; the selected values below are copied
            // from config as stored, even when a value is not in its list.
            ComPrintM.BaudRateList = new ObservableCollection<string>(new List<string>() { "1200", "2400", "4800", "9600", "19200", "38400" });
            List<string> dataBits = new List<string>() { "1", "2", "3", "4", "5", "6", "7", "8" };
            ComPrintM.DataBitsList = new ObservableCollection<string>(dataBits);
            ComPrintM.StopBitsList = new ObservableCollection<string>(new List<string>() { "0", "1", "2", "3" });
            ComPrintM.ParityList = new ObservableCollection<string>(new List<string>() { "None", "0", "1", "2", "3", "4" });

            var usbName2 = ConfigHelper.ReadValue("PrintName");
            // When Save found an HID device, PrintName and PrintCom both hold the same device
            // path, and that pair maps back to the "USB-HID" entry; any other stored port
            // containing "USB" maps there too.
            if (!string.IsNullOrEmpty(usbName2) && usbName2 == ConfigHelper.ReadValue("PrintCom"))
            {
                ComPrintM.Com = "USB-HID";
            }
            else
            {
                ComPrintM.Com = ConfigHelper.ReadValue("PrintCom");
                if (ComPrintM.Com.Contains("USB"))
                {
                    ComPrintM.Com = "USB-HID";
                }
            }
            ComPrintM.BaudRate = ConfigHelper.ReadValue("PrintComBaudRate");
            ComPrintM.DataBits = ConfigHelper.ReadValue("PrintComDataBits");
            ComPrintM.Parity = ConfigHelper.ReadValue("PrintComParity");
            ComPrintM.StopBits = ConfigHelper.ReadValue("PrintComStopBits");
            //打印间隔


            PrintModel.IntervalList.Add("50");
            PrintModel.IntervalList.Add("100");
            PrintModel.IntervalList.Add("150");
            PrintModel.IntervalList.Add("200");
            PrintModel.IntervalList.Add("250");
            PrintModel.IntervalList.Add("300");
            // A stored interval missing from the presets, e.g. "175", is inserted at the top of
            // the list so it stays selectable; CheckInterval returns true for non-numeric text, so
            // such text is never inserted.
            string interval = ConfigHelper.ReadValue("PrintInterval");
            if (!string.IsNullOrEmpty(interval))
            {
                bool result = CheckInterval(interval);
                if (!result) PrintModel.IntervalList.Insert(0, interval);
            }

            PrintModel.PrintInterval = ConfigHelper.ReadValue("PrintInterval");
            // Non-numeric, zero or negative intervals fall back to "150", e.g. "abc" or "-5" both
            // become "150".
            if (!int.TryParse(PrintModel.PrintInterval, out int number) || number <= 0)
            {
                PrintModel.PrintInterval = "150";
            }


            // Operate "100" queries the server print settings; PrinterSetting returns its result
            // directly, so construction waits for the response.
            SetPrinterSettingModel preq = new SetPrinterSettingModel();
            preq.token = K.Core.Common.GlobalClass.User.Token;
            preq.operate = "100";//1=查询 2=修改
            var presData = dataService.PrinterSetting(preq);
            // When the response is missing or unsuccessful, every server-backed option keeps its
            // model default and the old* snapshots stay false.
            if (presData?.Code == CodeType.Success)
            {
                PrintModel.IsShowPrintDetailBigFont = presData?.Data?.is_show_print_detail_big_font == "1";

                PrintModel.IsPrintDetailBigFont = presData?.Data?.is_print_detail_big_font == "1";

                // An empty print_pick_order hides the delivery-order option; otherwise "1" ticks
                // it and anything else leaves it off, and the same value becomes the rollback
                // snapshot.
                if (string.IsNullOrEmpty(presData?.Data.print_pick_order))//老后端接口不存在此参数
                {
                    PrintModel.IsShowPrintDeliveryOrder = false;
                }
                else
                {
                    PrintModel.IsShowPrintDeliveryOrder = true;

                    bool b = presData?.Data.print_pick_order == "1" ? true : false;
                    PrintModel.DeliveryOrderPrint = b;
                    oldPrintDeliveryOrder = b;
                }

                // Whether the saleman/group option is offered comes from global config, not from
                // this response; when it is not offered, oldPrintSalemanAndGroup stays false.
                if (GlobalClass.Config?.is_support_print_saleman_group == "1")//按配置决定是否支持打印业务员和组号(主要某些机型打印时带该字段会出现乱码)
                {
                    PrintModel.Is_Support_Print_Saleman_Group = true;

                    bool b = presData?.Data?.print_saleman_and_group == "1" ? true : false;
                    PrintModel.PrintSalemanAndGroup = b;
                    oldPrintSalemanAndGroup = b;
                }
                else
                {
                    PrintModel.Is_Support_Print_Saleman_Group = false;
                }

                // A non-empty server interval replaces the local one, e.g. local "150" and server
                // "200" gives "200". It is neither parsed nor written to config here, so the model
                // and config can differ until SavePrintSetting writes it.
                if (PrintModel.PrintInterval != presData?.Data.print_interval)
                {
                    if (!string.IsNullOrEmpty(presData?.Data.print_interval))
                    {
                        PrintModel.PrintInterval = presData?.Data.print_interval;
                    }

                }
                // When the server sends text_print, it overrides the driver-print flag derived
                // from the local PrintType.
                if (!string.IsNullOrEmpty(presData?.Data.text_print))
                {
                    bool b = presData?.Data.text_print == "1" ? true : false;
                    PrintModel.EnabedDrivePrint = b;
                }
            }

        }
        /// <summary>
        /// 允许改变打印设置选项
        /// 此方法在UI界面改变选项时调用，如果返回false，则UI选项回滚到之前值
        public bool HasChanged_PrintCom()
        {
            // True means the UI's port settings differ from those stored in config.
            bool isAllowChange = false;
            string com = ConfigHelper.ReadValue("PrintCom");
            string baudRate = ConfigHelper.ReadValue("PrintComBaudRate");
            string dataBits = ConfigHelper.ReadValue("PrintComDataBits");
            string parity = ConfigHelper.ReadValue("PrintComParity");
            string stopBits = ConfigHelper.ReadValue("PrintComStopBits");

            // A blank or "none" stored port is normalized to the localized none label, and any
            // stored port containing "USB" to "USB-HID", as LoadData does for display;
            // ComPrintM.Com itself is normalized the same way, so this check also changes the UI
            // value.
            if (string.IsNullOrWhiteSpace(com) || (!string.IsNullOrWhiteSpace(com) && com == K.Controls.Properties.Lang.label_none))
            {
                com = K.Controls.Properties.Lang.label_none;
            }
            if (com.Contains("USB")) com = "USB-HID";

            if (string.IsNullOrWhiteSpace(ComPrintM.Com) || (!string.IsNullOrWhiteSpace(ComPrintM.Com) && ComPrintM.Com == K.Controls.Properties.Lang.label_none))
            {
                ComPrintM.Com = K.Controls.Properties.Lang.label_none;
            }

            // A difference in any one of the five fields, e.g. config baud rate "9600" against UI
            // "19200", reports a change.
            if (com != ComPrintM.Com || baudRate != ComPrintM.BaudRate || dataBits != ComPrintM.DataBits
                || parity != ComPrintM.Parity || stopBits != ComPrintM.StopBits)
            {
                isAllowChange = true;
            }
            return isAllowChange;
        }

        /// <summary>
        /// 验证打印机间隔有没有变更
        /// </summary>
        public bool HasChanged_PrintInterval()
        {
            bool isAllowChange = false;
            // A blank stored interval counts as "150", the same fallback LoadData applies, so an
            // untouched default is not reported as changed.
            string printInterval = ConfigHelper.ReadValue("PrintInterval");
            if (string.IsNullOrWhiteSpace(printInterval))
            {
                printInterval = "150";
            }
            if (printInterval != PrintModel.PrintInterval)
            {
                isAllowChange = true;
            }


            //添加验证打印方式有没有变更
            string printType = ConfigHelper.ReadValue("PrintType");
            // Only when the stored type is "Usb" is the driver flag checked; the inner test then
            // reduces to EnabedDrivePrint being true, so ticking driver printing counts as a
            // change. A stored "Drv" with the flag cleared is not checked here.
            if (printType == "Usb")
            {
                if (PrintModel.EnabedDrivePrint != (printType == "Drv"))
                {
                    isAllowChange = true;
                }
            }

            // Both server-side checkboxes are compared with their snapshots from the last load or
            // save.
            if (oldPrintDeliveryOrder != PrintModel.DeliveryOrderPrint)
            {
                isAllowChange = true;
            }
            if (oldPrintSalemanAndGroup != PrintModel.PrintSalemanAndGroup)
            {
                isAllowChange = true;
            }

            return isAllowChange;
        }

        /// <summary>
        /// 回滚打印设置
        /// </summary>
        public void RegistPrintSett()
        {
            // When config holds no interval, the second read is blank as well, so the TryParse
            // fallback sets "150"; otherwise the stored value is restored as it is, without a
            // numeric check.
            string printInterval = ConfigHelper.ReadValue("PrintInterval");
            if (string.IsNullOrWhiteSpace(printInterval))
            {
                PrintModel.PrintInterval = ConfigHelper.ReadValue("PrintInterval");
                if (!int.TryParse(PrintModel.PrintInterval, out int number) || number <= 0)
                {
                    PrintModel.PrintInterval = "150";
                }
            }
            else
            {
                string interval = ConfigHelper.ReadValue("PrintInterval");
                if (!string.IsNullOrEmpty(interval))
                {
                    PrintModel.PrintInterval = interval;
                }
            }

            // The checkboxes go back to their snapshots; the driver-print flag is not rolled back
            // by this method.
            if (oldPrintDeliveryOrder != PrintModel.DeliveryOrderPrint)
            {
                PrintModel.DeliveryOrderPrint = oldPrintDeliveryOrder;
            }
            if (oldPrintSalemanAndGroup != PrintModel.PrintSalemanAndGroup)
            {
                PrintModel.PrintSalemanAndGroup = oldPrintSalemanAndGroup;
            }

        }
        /// <summary>
        /// 初始化Com设置
        /// </summary>
        public void RegistPrintCom()
        {
            // Reapplies LoadData's port mapping and serial fields from config, discarding unsaved
            // edits on the port tab.
            var usbName2 = ConfigHelper.ReadValue("PrintName");
            if (!string.IsNullOrEmpty(usbName2) && usbName2 == ConfigHelper.ReadValue("PrintCom"))
            {
                ComPrintM.Com = "USB-HID";
            }
            else
            {
                ComPrintM.Com = ConfigHelper.ReadValue("PrintCom");
                if (ComPrintM.Com.Contains("USB"))
                {
                    ComPrintM.Com = "USB-HID";
                }
            }

            ComPrintM.BaudRate = ConfigHelper.ReadValue("PrintComBaudRate");
            ComPrintM.DataBits = ConfigHelper.ReadValue("PrintComDataBits");
            ComPrintM.Parity = ConfigHelper.ReadValue("PrintComParity");
            ComPrintM.StopBits = ConfigHelper.ReadValue("PrintComStopBits");
        }

        /// <summary>
        /// 重置上次Usb选项
        /// </summary>
        public void RegistPrintInter()
        {
            // For Usb and Drv, the list is rebuilt as the single stored printer, checked, or
            // emptied when no name is stored, in which case oldISUsbCheckName keeps its value;
            // Com, Lpt and other types leave the list unchanged.
            var printType = ConfigHelper.ReadValue("PrintType");

            switch (printType)
            {
                case "Usb":
                case "Drv":
                    {
                        var usbName = ConfigHelper.ReadValue("PrintName");
                        if (!string.IsNullOrWhiteSpace(usbName))
                        {
                            PrintModel.UsbPrintList.Clear();
                            PrintModel.UsbPrintList.Add(new UsbPrint() { Name = usbName, Check = true });
                            oldISUsbCheckName = usbName;
                        }
                        else
                        {
                            PrintModel.UsbPrintList.Clear();
                        }

                        break;
                    }
                case "Com":
                case "Lpt":
                    {
                        break;
                    }
                default:
                    {

                        break;
                    }
            }

        }


        /// <summary>
        /// 验证usb打印机
        /// </summary>
        public bool CheckUsbPrint_interval()
        {
            bool isAllowChange = false;
            string name;

            // Null and blank values on both sides become "", so "nothing checked" against "nothing
            // saved" compares equal; the result is true when the first checked printer's name
            // differs from the saved one.
            if (string.IsNullOrWhiteSpace(oldISUsbCheckName)) oldISUsbCheckName = "";
            var firstOrDefault = PrintModel.UsbPrintList.Where(x => x.Check).FirstOrDefault();

            name = firstOrDefault?.Name;


            if (string.IsNullOrWhiteSpace(name)) name = "";
            if (oldISUsbCheckName != name) isAllowChange = true;
            return isAllowChange;
        }

        /// <summary>
        /// 获取是否
        /// </summary>
        /// <returns></returns>
        public bool CheckInterval(string _interval)
        {
            // Returns true, meaning "already present", for non-numeric input too, so LoadData
            // never inserts it; numeric input matches only by exact string, so "0150" does not
            // match "150".
            bool isRepeat = true;
            if (int.TryParse(_interval, out int number))
            {
                isRepeat = PrintModel.IntervalList.Any(p => p == _interval);
            }
            return isRepeat;
        }


        /// <summary>
        /// 搜索打印列表
        /// </summary>
        /// <param name="obj"></param>
        private void Search(object obj)
        {
            // The command parameter names the tab; only "Usb" does any work, and it re-reads the
            // installed printers, while Bluetooth and Com do nothing.
            string param = obj.ToString();
            switch (param)
            {
                case "Usb":
                    GetUserPrintList();

                    break;
                case "Bluetooth":

                    break;

                case "Com":

                    break;
            }
        }

        /// <summary>
        /// 测试
        /// </summary>
        /// <param name="obj"></param>
        private void Test(object obj)
        {
            // Each target's test print runs in a Task so the command handler returns without
            // waiting for the printer.
            string type = obj.ToString();

            switch (type)
            {
                case "Usb":
                case "Drv":
                    // The Usb and Drv tabs share one list; the type sent becomes "Drv" when driver
                    // printing is ticked, and nothing is printed if no printer is checked.
                    if (PrintModel.EnabedDrivePrint)
                        type = "Drv";

                    var print = containerExtension.Resolve<Print>();
                    Task.Factory.StartNew(() =>
                    {
                        // The checked printer is read inside the task, so the test uses the
                        // selection as it is when the task runs.
                        var firstOrDefault = PrintModel.UsbPrintList.Where(x => x.Check).FirstOrDefault();
                        if (firstOrDefault != null)
                            print.PrintTest(firstOrDefault.Name, type);
                        else
                            return;
                    });
                    break;
                case "Bluetooth":

                    break;

                case "Net":
                    var printNet = containerExtension.Resolve<Print>();
                    // The target is built as "Ip:Port", the same text Save stores in PrintName for
                    // a network printer.
                    var netName = $"{PrintModel.WanPrint.Ip}:{PrintModel.WanPrint.Port}";
                    Task.Factory.StartNew(() => printNet.PrintTest(netName, type));
                    break;

                case "Com":
                    // Port entries containing "Lpt" or "HID" are tested as type "Lpt"; the USB
                    // helper exists before the task needs it for HID.
                    if (!string.IsNullOrEmpty(ComPrintM.Com))
                    {
                        if (ComPrintM.Com.Contains("Lpt") || ComPrintM.Com.Contains("HID"))
                        {
                            type = "Lpt";
                            if (NewUsb == null)
                            {
                                NewUsb = new libUsbContorl.UsbOperation();
                            }
                        }
                    }

                    var printCom = containerExtension.Resolve<Print>();
                    Task.Factory.StartNew(() =>
                    {
                        // For HID, the test goes to the first device path the helper finds; if it
                        // finds no printer or no path, it falls through to "comprint" with type
                        // "Com" or "Lpt".
                        if (!string.IsNullOrEmpty(ComPrintM.Com))
                        {
                            if (ComPrintM.Com.Contains("HID"))
                            {
                                if (NewUsb.FindUSBPrinter())
                                {
                                    if (NewUsb.mCurrentDevicePath?.Count > 0)
                                    {
                                        printCom.PrintTest(NewUsb.mCurrentDevicePath[0], type);
                                        return;
                                    }
                                }
                            }
                        }

                        printCom.PrintTest("comprint", type);
                    });

                    break;

                default:
                    break;
            }


        }

        /// <summary>
        /// 保存打印设置
        /// </summary>
        /// <param name="obj"></param>
        private void Save(object obj)
        {
            // Stops without writing anything when IsSave returns false.
            if (!IsSave()) return;
            string type = obj.ToString();

            switch (type)
            {
                case "Usb":

                    // The Usb tab stores "Drv" or "Usb" by the driver flag, plus the first checked
                    // printer's name (null when none is checked), and updates the rollback
                    // snapshot to that name.
                    if (PrintModel.EnabedDrivePrint)
                        type = "Drv";
                    ConfigHelper.WriteValue("PrintType", type);
                    ConfigHelper.WriteValue("PrintName", PrintModel.UsbPrintList.Where(x => x.Check).FirstOrDefault()?.Name);

                    oldISUsbCheckName = PrintModel.UsbPrintList.Where(x => x.Check).FirstOrDefault()?.Name;
                    break;

                case "Com":
                    // As in Test, entries containing "Lpt" or "HID" store type "Lpt"; every other
                    // entry, including an empty one, stores "Com".
                    if (!string.IsNullOrEmpty(ComPrintM.Com))
                    {
                        if (ComPrintM.Com.Contains("Lpt") || ComPrintM.Com.Contains("HID"))
                        {
                            type = "Lpt";
                            if (NewUsb == null)
                            {
                                NewUsb = new libUsbContorl.UsbOperation();
                            }
                        }
                    }

                    ConfigHelper.WriteValue("PrintType", type);
                    // PrintName and PrintCom are both set to the device path only when HID is
                    // selected and the helper finds a printer with at least one path; LoadData
                    // maps that pair back to "USB-HID". Every other case stores PrintName
                    // "comprint" and PrintCom the selected entry.
                    if (!string.IsNullOrEmpty(ComPrintM.Com))
                    {
                        if (ComPrintM.Com.Contains("HID"))
                        {
                            if (NewUsb.FindUSBPrinter())
                            {
                                if (NewUsb.mCurrentDevicePath?.Count > 0)
                                {
                                    ConfigHelper.WriteValue("PrintName", NewUsb.mCurrentDevicePath[0]);
                                    ConfigHelper.WriteValue("PrintCom", NewUsb.mCurrentDevicePath[0]);
                                }
                                else
                                {
                                    ConfigHelper.WriteValue("PrintName", "comprint");
                                    ConfigHelper.WriteValue("PrintCom", ComPrintM.Com);
                                }
                            }
                            else
                            {
                                ConfigHelper.WriteValue("PrintName", "comprint");
                                ConfigHelper.WriteValue("PrintCom", ComPrintM.Com);//单据打印
                            }
                        }
                        else
                        {
                            ConfigHelper.WriteValue("PrintName", "comprint");
                            ConfigHelper.WriteValue("PrintCom", ComPrintM.Com);
                        }
                    }
                    else
                    {
                        ConfigHelper.WriteValue("PrintName", "comprint");
                        ConfigHelper.WriteValue("PrintCom", ComPrintM.Com);//单据打印
                    }

                    // The serial parameters are written for every choice on this tab, Lpt and HID
                    // included; the driver flag is then cleared in the model only, and PrintType
                    // already holds the port type.
                    ConfigHelper.WriteValue("PrintComBaudRate", ComPrintM.BaudRate);//单据打印
                    ConfigHelper.WriteValue("PrintComDataBits", ComPrintM.DataBits);//单据打印
                    ConfigHelper.WriteValue("PrintComParity", ComPrintM.Parity);//单据打印
                    ConfigHelper.WriteValue("PrintComStopBits", ComPrintM.StopBits);//单据打印

                    //如果当前单据打印不是USB,去掉标签打印
                    PrintModel.EnabedDrivePrint = false;


                    break;
                // A network printer is stored as "Ip:Port" under PrintName, and the driver flag is
                // cleared in the model.
                case "Net":
                    ConfigHelper.WriteValue("PrintType", type);
                    ConfigHelper.WriteValue("PrintName", $"{PrintModel.WanPrint.Ip}:{PrintModel.WanPrint.Port}");
                    PrintModel.EnabedDrivePrint = false;
                    break;
                // Bluetooth and unknown tabs write nothing, yet still reach the refresh and
                // success message below.
                case "Bluetooth":

                    break;

                default:

                    break;
            }

            //刷新打印设置
            containerExtension.Resolve<Print>()?.SetPrint();
            // After any tab, the Print service reapplies the stored settings and a success message
            // is published, including for tabs that wrote nothing.
            eventAggregator.GetEvent<SettingMessageEvent>().Publish(K.Controls.Properties.Lang.tip_save_suc);
        }



        /// <summary>
        /// Saves the page-level options: the interval goes to config, a changed driver flag is
        /// written as PrintType, and the remaining options go to the server.
        /// </summary>
        private void SavePrintSetting(object obj)
        {
            // An interval that is non-numeric or not positive is reset to "150" before it is
            // written, so config never receives such a value from here.
            if (!int.TryParse(PrintModel.PrintInterval, out int number) || number <= 0)
            {
                PrintModel.PrintInterval = "150";
            }
            ConfigHelper.WriteValue("PrintInterval", PrintModel.PrintInterval);


            // Ticking driver printing is allowed only when the stored type is "Usb" or "Drv";
            // otherwise the flag is cleared, a failure message is shown, and the method returns
            // before the server call and the snapshot updates. Clearing the flag always writes
            // "Usb".
            if (oldCheckDrivePrint != PrintModel.EnabedDrivePrint)
            {
                if (PrintModel.EnabedDrivePrint)
                {
                    string type = ConfigHelper.ReadValue("PrintType");
                    if (type != "Usb" && type != "Drv")
                    {
                        PrintModel.EnabedDrivePrint = false;
                        eventAggregator.GetEvent<SettingMessageEvent>().Publish(K.Controls.Properties.Lang.tip_save_failed_text_print_is_only_allowed_print_type_drive_print);
                        return;
                    }
                    ConfigHelper.WriteValue("PrintType", "Drv");
                }
                else
                    ConfigHelper.WriteValue("PrintType", "Usb");
                oldCheckDrivePrint = PrintModel.EnabedDrivePrint;
            }

            // The snapshots are updated before the server call, so after a failed server save the
            // rollback methods treat the new values as saved.
            oldPrintDeliveryOrder = PrintModel.DeliveryOrderPrint;
            oldPrintSalemanAndGroup = PrintModel.PrintSalemanAndGroup;

            // Operate "200" sends the JSON from GetPrintRequestData; on failure the server's
            // message, or an empty string, is published.
            SetPrinterSettingModel preq = new SetPrinterSettingModel();
            preq.token = K.Core.Common.GlobalClass.User.Token;
            preq.operate = "200";//1=查询 2=修改
            var req_data = JsonConvert.SerializeObject(GetPrintRequestData());
            preq.req_data = req_data;
            var srsData = dataService.PrinterSetting(preq);
            if (srsData?.Code == CodeType.Success)
            {
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(K.Controls.Properties.Lang.tip_save_suc);
            }
            else
            {
                eventAggregator.GetEvent<SettingMessageEvent>().Publish(srsData?.Message ?? "");
            }
        }

        /// <summary>
        /// Asks for confirmation only when the weigh service reports print support; returns true
        /// when there is no weigh service or no such support, and false when the dialog callback
        /// reports anything other than Yes.
        /// </summary>
        private bool IsSave()
        {
            bool result = true;

            if (weighService?.IsSupportPrint() ?? false)
            {
                dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters("text=" + K.Controls.Properties.Lang.label_save_reminder + "&msg=" + K.Controls.Properties.Lang.tip_already_set_up_change_print_settings + "&savetext=" + K.Controls.Properties.Lang.bt_go_save + "&canceltext=" + K.Controls.Properties.Lang.bt_do_not_save + "&reversal=1"), (dr) =>
                {
                    if (dr.Result != ButtonResult.Yes)
                    {
                        result = false;
                        return;
                    }
                });
                return result;
            }
            else
                return result;
        }

        /// <summary>
        /// Sets the model flag that shows the delivery-order tip.
        /// </summary>
        void PrintDeliveryOrderTip()
        {
            PrintModel.ShowTip_PrintDeliveryOrder = true;
        }

        #region 获取Usb列表
        /// <summary>
        /// 获取Usb列表
        /// </summary>
        void GetUserPrintList()
        {
            // Builds the list from the printers installed on the machine and checks the one whose
            // name equals the saved name. On an exception it logs the error and keeps the names
            // gathered so far, then replaces the collection instance instead of clearing it.
            List<UsbPrint> list = new List<UsbPrint>();
            try
            {
                //检测连接
                foreach (string sPrint in PrinterSettings.InstalledPrinters)
                {
                    if (sPrint == oldISUsbCheckName)
                    {
                        list.Add(new UsbPrint() { Name = sPrint, Check = true });
                    }
                    else
                    {
                        list.Add(new UsbPrint() { Name = sPrint, Check = false });
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.ToString());
            }
            PrintModel.UsbPrintList = new ObservableCollection<UsbPrint>(list);
        }


        /// <summary>
        /// 展示提示信息
        /// </summary>
        /// <param name="obj"></param>
        public bool ShowTips(object obj = null)
        {
            // Returns true, meaning the page may close without saving, for any answer other than
            // Yes; Yes returns false so the user stays to save.
            bool isClose = false;

            dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters("text=" + K.Controls.Properties.Lang.label_save_reminder + "&msg=" + K.Controls.Properties.Lang.tip_save_reminder_warning + "&savetext=" + K.Controls.Properties.Lang.bt_go_save + "&canceltext=" + K.Controls.Properties.Lang.bt_do_not_save + "&reversal=1"), (dr) =>
            {
                if (dr.Result == ButtonResult.Yes)
                {
                    isClose = false;
                    return;
                }
                else
                {
                    isClose = true;
                    return;
                }

            });

            return isClose;
        }
        #endregion

        #region 获取蓝牙列表
        /// <summary>
        /// 获取蓝牙列表
        /// </summary>
        void GetBluetoothPrintList()
        {

        }
        #endregion

        /// <summary>
        /// Builds the server payload with each flag as "1" or "0"; the two big-font values are sent
        /// back exactly as they were loaded, since nothing in this class changes them.
        /// </summary>
        private ShowPrintSettingData GetPrintRequestData()
        {
            ShowPrintSettingData presData = new ShowPrintSettingData();
            presData.print_interval = PrintModel.PrintInterval;
            presData.text_print = PrintModel.EnabedDrivePrint ? "1" : "0";
            presData.print_pick_order = PrintModel.DeliveryOrderPrint ? "1" : "0";//备货单
            presData.print_saleman_and_group = PrintModel.PrintSalemanAndGroup ? "1" : "0";//打印业务员和组

            presData.is_show_print_detail_big_font = PrintModel.IsShowPrintDetailBigFont ? "1" : "0";
            presData.is_print_detail_big_font = PrintModel.IsPrintDetailBigFont ? "1" : "0";


            return presData;
        }
    }
}
