/*
 * Holds print-settings state for binding: print flags, a tab margin, an index, an interval list
 * with its chosen text, and printer choices grouped by connection kind. UsbPrint and
 * BluetoothPrint entries each pair a name with a check flag, and WanPrint carries address and port
 * text. Every property setter in these four classes stores the value and then raises change
 * notification with the property's name. Collections and the WanPrint object start non-null, so
 * they can be bound before any assignment.
 */
using K.Controls.Properties;
using K.Core.Models;
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace K.CashierModule.Models
{
    public class PrintModel : BaseModel
    {

        /// <summary>
        /// Thickness takes left, top, right and bottom in that order, so the default is an 80-unit
        /// gap on the right only.
        /// </summary>
        private Thickness tabItemMargin = new Thickness(0, 0, 80, 0);

        public Thickness TabItemMargin
        {
            get { return tabItemMargin; }
            set
            {
                tabItemMargin = value;
                OnPropertyChanged("TabItemMargin");
            }
        }



        /// <summary>
        /// Starts at 0 and is not range-checked against anything here.
        /// </summary>
        private int index;
        public int Index
        {
            get { return index; }
            set
            {
                index = value;
                OnPropertyChanged("Index");
            }
        }



        private bool enabedDrivePrint;

        public bool EnabedDrivePrint
        {
            get { return enabedDrivePrint; }
            set
            {
                enabedDrivePrint = value;
                OnPropertyChanged("EnabedDrivePrint");
            }
        }

        private bool deliveryOrderPrint;

        public bool DeliveryOrderPrint
        {
            get { return deliveryOrderPrint; }
            set
            {
                deliveryOrderPrint = value;
                OnPropertyChanged("DeliveryOrderPrint");
            }
        }
        /// <summary>
        /// The visibility flag and the DeliveryOrderPrint switch are stored separately; neither
        /// setter updates the other.
        /// </summary>
        private bool isShowPrintDeliveryOrder;

        public bool IsShowPrintDeliveryOrder
        {
            get { return isShowPrintDeliveryOrder; }
            set
            {
                isShowPrintDeliveryOrder = value;
                OnPropertyChanged("IsShowPrintDeliveryOrder");
            }
        }

        /// <summary>
        /// Independent of PrintSalemanAndGroup, so turning support off here does not clear that
        /// setting.
        /// </summary>
        private bool is_Support_Print_Saleman_Group;

        public bool Is_Support_Print_Saleman_Group
        {
            get { return is_Support_Print_Saleman_Group; }
            set
            {
                is_Support_Print_Saleman_Group = value;
                OnPropertyChanged("Is_Support_Print_Saleman_Group");
            }
        }
        private bool printSalemanAndGroup;

        public bool PrintSalemanAndGroup
        {
            get { return printSalemanAndGroup; }
            set
            {
                printSalemanAndGroup = value;
                OnPropertyChanged("PrintSalemanAndGroup");
            }
        }

        /// <summary>
        /// Paired by name with IsPrintDetailBigFont, but the two are stored separately and never
        /// change each other.
        /// </summary>
        private bool _isShowPrintDetailBigFont;

        public bool IsShowPrintDetailBigFont
        {
            get { return _isShowPrintDetailBigFont; }
            set
            {
                _isShowPrintDetailBigFont = value;
                OnPropertyChanged("IsShowPrintDetailBigFont");
            }
        }
        private bool _isPrintDetailBigFont;

        public bool IsPrintDetailBigFont
        {
            get { return _isPrintDetailBigFont; }
            set
            {
                _isPrintDetailBigFont = value;
                OnPropertyChanged("IsPrintDetailBigFont");
            }
        }

        /// <summary>
        /// Starts empty. PrintInterval is not checked against these entries.
        /// </summary>
        private ObservableCollection<string> _intervalList = new ObservableCollection<string>();

        public ObservableCollection<string> IntervalList
        {
            get { return _intervalList; }
            set
            {
                _intervalList = value;
                OnPropertyChanged("IntervalList");
            }
        }


        /// <summary>
        /// Starts null until assigned and is kept as text, not parsed into a number here.
        /// </summary>
        private string _printInterval;

        public string PrintInterval
        {
            get { return _printInterval; }
            set
            {
                _printInterval = value;
                OnPropertyChanged("PrintInterval");
            }
        }

        private bool _showTip_PrintDeliveryOrder;

        public bool ShowTip_PrintDeliveryOrder
        {
            get { return _showTip_PrintDeliveryOrder; }
            set
            {
                _showTip_PrintDeliveryOrder = value;
                OnPropertyChanged("ShowTip_PrintDeliveryOrder");
            }
        }

        /// <summary>
        /// Each entry carries its own Check flag, and nothing here keeps the checks to a single
        /// entry. Replacing the list raises UsbPrintList; toggling an entry notifies only on that
        /// entry.
        /// </summary>
        private ObservableCollection<UsbPrint> usbPrintList = new ObservableCollection<UsbPrint>();

        public ObservableCollection<UsbPrint> UsbPrintList
        {
            get { return usbPrintList; }
            set
            {
                usbPrintList = value;
                OnPropertyChanged("UsbPrintList");
            }
        }

        private ObservableCollection<BluetoothPrint> bluetoothPrintList = new ObservableCollection<BluetoothPrint>();

        public ObservableCollection<BluetoothPrint> BluetoothPrintList
        {
            get { return bluetoothPrintList; }
            set
            {
                bluetoothPrintList = value;
                OnPropertyChanged("BluetoothPrintList");
            }
        }

        /// <summary>
        /// Starts as a fresh instance with null Ip and Port. Editing those raises notification on
        /// the inner object only; replacing the object raises WanPrint.
        /// </summary>
        private WanPrint wanPrint = new WanPrint();
        public WanPrint WanPrint
        {
            get { return wanPrint; }
            set
            {
                wanPrint = value;
                OnPropertyChanged("WanPrint");
            }
        }

    }

    /// <summary>
    /// A listed USB printer: a name and a check flag, each notifying on change.
    /// </summary>
    public class UsbPrint : BaseModel
    {
        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }
        private bool check;
        public bool Check
        {
            get { return check; }
            set
            {
                check = value;
                OnPropertyChanged("Check");
            }
        }
    }

    /// <summary>
    /// Same shape as UsbPrint, but a distinct type, so the USB and Bluetooth lists cannot hold each
    /// other's entries.
    /// </summary>
    public class BluetoothPrint : BaseModel
    {
        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        private bool check;
        public bool Check
        {
            get { return check; }
            set
            {
                check = value;
                OnPropertyChanged("Check");
            }
        }
    }

    /// <summary>
    /// Address and port are stored as text; nothing here parses or checks them, so any string,
    /// empty included, is kept as given.
    /// </summary>
    public class WanPrint : BaseModel
    {
        private string ip;
        /// <summary>
        /// ip
        /// </summary>
        public string Ip
        {
            get { return ip; }
            set
            {
                ip = value;
                OnPropertyChanged("Ip");
            }
        }
        private string port;
        /// <summary>
        /// port
        /// </summary>
        public string Port
        {
            get { return port; }
            set
            {
                port = value;
                OnPropertyChanged("Port");
            }
        }
    }
}
