/*
 * Holds the bindable state of a weighing-scale settings screen. For the device type, serial port,
 * baud rate, data bits, parity and stop bits, it keeps both a selected string and an
 * ObservableCollection of option values. It also holds boolean switches, each with matching tip
 * flags. Every setter stores the value and then raises OnPropertyChanged with the property's name,
 * without comparing old and new values, so assigning the same value again still notifies
 * listeners. ScaleInfo supplies the entries of the two scale-type lists, each with a name, a type
 * string and a Check flag for selection.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models
{
    /// <summary>
    /// All backing fields start at their type defaults, with three exceptions: the option
    /// collections start empty rather than null, ContinuousWeighingDisable starts true, and
    /// Frequency starts as the string "200".
    /// </summary>
    public class ScaleModel : BaseModel
    {
        /// <summary>
        /// 电子秤类型列表
        /// </summary>
        private ObservableCollection<ScaleInfo> _typeList = new ObservableCollection<ScaleInfo>();
        /// <summary>
        /// Replacing the whole collection raises a TypeList notification, while adding or removing
        /// items inside it raises only the collection's own change events, so the property
        /// notification fires only on reassignment.
        /// </summary>
        public ObservableCollection<ScaleInfo> TypeList
        {
            get { return _typeList; }
            set { _typeList = value; OnPropertyChanged("TypeList"); }
        }

        /// <summary>
        /// Holds the chosen type as a plain string; nothing in this class links it to an entry of
        /// TypeList or checks that it matches one.
        /// </summary>
        private string _devicetype;
        /// <summary>
        /// 电子秤类型
        /// </summary>
        public string Devicetype { get { return _devicetype; } set { _devicetype = value; OnPropertyChanged("Devicetype"); } }

        /// <summary>
        /// 电子秤端口列表
        /// </summary>
        private ObservableCollection<string> comList = new ObservableCollection<string>();
        /// <summary>
        /// Port, baud rate, data bits, parity and stop bits each pair a selected string with a list
        /// of option strings. This class does not check the selection against its list and performs
        /// no numeric conversion, so a value such as a baud rate stays text here.
        /// </summary>
        public ObservableCollection<string> ComList
        {
            get { return comList; }
            set { comList = value; OnPropertyChanged("ComList"); }
        }

        /// <summary>
        /// 电子秤端口
        /// </summary>
        private string com;
        /// <summary>
        /// Starts null until assigned, like the other selected-value strings in this class.
        /// </summary>
        public string Com
        {
            get { return com; }
            set { com = value; OnPropertyChanged("Com"); }
        }

        /// <summary>
        /// 电子秤波特率
        /// </summary>
        private string baudRate;
        public string BaudRate
        {
            get { return baudRate; }
            set { baudRate = value; OnPropertyChanged("BaudRate"); }
        }

        /// <summary>
        /// 电子秤波特率列表
        /// </summary>
        private ObservableCollection<string> baudRateList = new ObservableCollection<string>();
        public ObservableCollection<string> BaudRateList
        {
            get { return baudRateList; }
            set { baudRateList = value; OnPropertyChanged("BaudRateList"); }
        }

        /// <summary>
        /// 电子秤数据位
        /// </summary>
        private string dataBits;
        public string DataBits
        {
            get { return dataBits; }
            set { dataBits = value; OnPropertyChanged("DataBits"); }
        }

        /// <summary>
        /// 数据位列表
        /// </summary>
        private ObservableCollection<string> dataBitsList = new ObservableCollection<string>();
        public ObservableCollection<string> DataBitsList
        {
            get { return dataBitsList; }
            set { dataBitsList = value; OnPropertyChanged("DataBitsList"); }
        }

        /// <summary>
        /// 电子秤校验位
        /// </summary>
        private string parity;
        public string Parity
        {
            get { return parity; }
            set { parity = value; OnPropertyChanged("Parity"); }
        }

        /// <summary>
        /// 校验位列表
        /// </summary>
        private ObservableCollection<string> parityList = new ObservableCollection<string>();
        public ObservableCollection<string> ParityList
        {
            get { return parityList; }
            set { parityList = value; OnPropertyChanged("ParityList"); }
        }

        /// <summary>
        /// 电子秤停止位
        /// </summary>
        private string stopBits;
        public string StopBits
        {
            get { return stopBits; }
            set { stopBits = value; OnPropertyChanged("StopBits"); }
        }

        /// <summary>
        /// 停止位列表
        /// </summary>
        private ObservableCollection<string> stopBitsList = new ObservableCollection<string>();
        public ObservableCollection<string> StopBitsList
        {
            get { return stopBitsList; }
            set { stopBitsList = value; OnPropertyChanged("StopBitsList"); }
        }

        /// <summary>
        /// 电子秤型号
        /// </summary>
        private ObservableCollection<ScaleInfo> scaleTypeList = new ObservableCollection<ScaleInfo>();
        /// <summary>
        /// Has the same element type as TypeList but is a separate collection; this class does not
        /// keep the two in step.
        /// </summary>
        public ObservableCollection<ScaleInfo> ScaleTypeList
        {
            get { return scaleTypeList; }
            set { scaleTypeList = value; OnPropertyChanged("ScaleTypeList"); }
        }

        /// <summary>
        /// 电子秤型号
        /// </summary>
        private string scaleTypeTxt;
        /// <summary>
        /// Set independently of the Check flags on the entries of ScaleTypeList, so the text and
        /// the checked entry can disagree unless both are updated.
        /// </summary>
        public string ScaleTypeTxt
        {
            get { return scaleTypeTxt; }
            set { scaleTypeTxt = value; OnPropertyChanged("ScaleTypeTxt"); }
        }

        /// <summary>
        /// 连续称重
        /// </summary>
        private bool isContinueWeight;
        /// <summary>
        /// Starts false; whether it may be edited is exposed through the separate
        /// ContinuousWeighingDisable flag rather than checked in this setter.
        /// </summary>
        public bool IsContinueWeight
        {
            get { return isContinueWeight; }
            set { isContinueWeight = value; OnPropertyChanged("IsContinueWeight"); }
        }

        /// <summary>
        /// 滑落提示
        /// </summary>
        private bool showWeightMsg;
        public bool ShowWeightMsg
        {
            get { return showWeightMsg; }
            set { showWeightMsg = value; OnPropertyChanged("ShowWeightMsg"); }
        }

        /// <summary>
        /// Unlike the other boolean flags in this class, which default to false, this one starts
        /// true.
        /// </summary>
        private bool _continuousWeighingDisable = true;
        /// <summary>
        /// 连续称重是否允许编辑标志位
        /// </summary>
        public bool ContinuousWeighingDisable
        {
            get { return _continuousWeighingDisable; }
            set { _continuousWeighingDisable = value; OnPropertyChanged("ContinuousWeighingDisable"); }
        }

        /// <summary>
        /// 去零头
        /// </summary>
        private bool isRoundUp;
        /// <summary>
        /// The switches IsRoundUp, IsShijin and IsFuZaiAlarm each have separate tip flags; setting
        /// a switch does not change any tip flag, so the two are updated independently.
        /// </summary>
        public bool IsRoundUp
        {
            get { return isRoundUp; }
            set { isRoundUp = value; OnPropertyChanged("IsRoundUp"); }
        }

        /// <summary>
        /// 去零头提示
        /// </summary>
        private bool showRoundUpTips;
        public bool ShowRoundUpTips
        {
            get { return showRoundUpTips; }
            set { showRoundUpTips = value; OnPropertyChanged("ShowRoundUpTips"); }
        }

        /// <summary>
        /// 实斤处理
        /// </summary>
        private bool isShijin;
        public bool IsShijin
        {
            get { return isShijin; }
            set { isShijin = value; OnPropertyChanged("IsShijin"); }
        }

        /// <summary>
        /// 复载提示
        /// </summary>
        private bool _showFuzaiTips;
        /// <summary>
        /// 复载提示
        /// </summary>
        public bool ShowFuzaiTips
        {
            get { return _showFuzaiTips; }
            set { _showFuzaiTips = value; OnPropertyChanged("ShowFuzaiTips"); }
        }

        /// <summary>
        /// 实斤提示
        /// </summary>
        private bool showShijinTips;
        public bool ShowShijinTips
        {
            get { return showShijinTips; }
            set { showShijinTips = value; OnPropertyChanged("ShowShijinTips"); }
        }

        /// <summary>
        /// 实斤提示
        /// </summary>
        private bool showTip_IsShijin;
        /// <summary>
        /// ShowTip_IsShijin and ShowShijinTips are separate fields with separate notifications, so
        /// setting one leaves the other unchanged.
        /// </summary>
        public bool ShowTip_IsShijin
        {
            get { return showTip_IsShijin; }
            set { showTip_IsShijin = value; OnPropertyChanged("ShowTip_IsShijin"); }
        }
        /// <summary>
        /// 复载告警
        /// </summary>
        private bool isFuZaiAlarm;
        public bool IsFuZaiAlarm
        {
            get { return isFuZaiAlarm; }
            set { isFuZaiAlarm = value; OnPropertyChanged("IsFuZaiAlarm"); }
        }
        /// <summary>
        /// 复载告警提示
        /// </summary>
        private bool showFuZaiAlarmTips;
        public bool ShowFuZaiAlarmTips
        {
            get { return showFuZaiAlarmTips; }
            set { showFuZaiAlarmTips = value; OnPropertyChanged("ShowFuZaiAlarmTips"); }
        }

        /// <summary>
        /// Kept as a string defaulting to "200"; no parsing or range check is done here, so any
        /// text can be stored.
        /// </summary>
        private string frequency = "200";
        /// <summary>
        /// 称重频率
        /// </summary>
        public string Frequency
        {
            get { return frequency; }
            set { frequency = value; OnPropertyChanged("Frequency"); }
        }
    }
    /// <summary>
    /// 电子秤型号实体
    /// </summary>
    public class ScaleInfo : BaseModel
    {

        /// <summary>
        /// Name and type are independent strings, and nothing here keeps them unique within a list.
        /// </summary>
        private string scaleName;
        public string ScaleName
        {
            get { return scaleName; }
            set { scaleName = value; OnPropertyChanged("ScaleName"); }
        }

        private string scaleType;
        public string ScaleType
        {
            get { return scaleType; }
            set { scaleType = value; OnPropertyChanged("ScaleType"); }
        }


        /// <summary>
        /// 是否选中
        /// </summary>
        private bool check;
        /// <summary>
        /// Per-entry selection flag; setting it does not clear Check on other entries, so several
        /// items in one list can be checked at once.
        /// </summary>
        public bool Check
        {
            get { return check; }
            set { check = value; OnPropertyChanged("Check"); }
        }
    }

}
