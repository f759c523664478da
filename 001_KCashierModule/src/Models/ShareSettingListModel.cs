/*
 * Holds the bindable state of a share-settings screen. It keeps a share code, a list of
 * ShareSettingInfo entries (each pairing an Id with a Check flag) and a SettingDataModel detail
 * object. It also holds flags and text for loading, messages, tips, enabled state and scan mode.
 * Each setter stores the value and raises OnPropertyChanged with the property's name on every
 * assignment.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models
{
    /// <summary>
    /// 共享设置模型
    /// </summary>
    public class ShareSettingListModel : BaseModel
    {
        /// <summary>
        /// Creates the list up front, so it is empty rather than null before any data arrives;
        /// Code, ShareSettingDetail, Message and TipTxt start null, and every flag starts false.
        /// </summary>
        public ShareSettingListModel()
        {
            ShareSettingList = new ObservableCollection<ShareSettingInfo>();
        }

        private string code;

        /// <summary>
        /// 共享码
        /// </summary>
        public string Code
        {
            get { return code; }
            set { code = value; OnPropertyChanged("Code"); }
        }

        private ObservableCollection<ShareSettingInfo> shareSettingList;

        /// <summary>
        /// 共享列表
        /// </summary>
        public ObservableCollection<ShareSettingInfo> ShareSettingList
        {
            get { return shareSettingList; }
            set { shareSettingList = value; OnPropertyChanged("ShareSettingList"); }
        }

        /// <summary>
        /// Fully qualified to the SettingDataModel of the requests namespace; the constructor does
        /// not create it, so it stays null until assigned.
        /// </summary>
        private K.Model.Requests.SettingDataModel shareSettingDetail;

        /// <summary>
        /// 共享详情
        /// </summary>
        public K.Model.Requests.SettingDataModel ShareSettingDetail
        {
            get { return shareSettingDetail; }
            set { shareSettingDetail = value; OnPropertyChanged("ShareSettingDetail"); }
        }
        /// <summary>
        /// 加载中
        /// </summary>
        private bool showLoading;
        public bool ShowLoading
        {
            get { return showLoading; }
            set { showLoading = value; OnPropertyChanged("ShowLoading"); }
        }

        /// <summary>
        /// 显示提示信息
        /// </summary>
        private bool showMessage;
        /// <summary>
        /// ShowMessage with Message and ShowTip with TipTxt form independent pairs: setting the
        /// text does not show it, and clearing a flag does not clear its text.
        /// </summary>
        public bool ShowMessage
        {
            get { return showMessage; }
            set { showMessage = value; OnPropertyChanged("ShowMessage"); }
        }


        private string message;

        /// <summary>
        /// 提示信息内容
        /// </summary>
        public string Message
        {
            get { return message; }
            set { message = value; OnPropertyChanged("Message"); }
        }

        /// <summary>
        /// Tip是否显示
        /// </summary>
        private bool showTip;
        public bool ShowTip
        {
            get { return showTip; }
            set { showTip = value; OnPropertyChanged("ShowTip"); }
        }

        /// <summary>
        /// Tip提示内容
        /// </summary>
        private string tipTxt;
        public string TipTxt
        {
            get { return tipTxt; }
            set { tipTxt = value; OnPropertyChanged("TipTxt"); }
        }

        /// <summary>
        /// 可用状态
        /// </summary>
        private bool isEnabled;
        /// <summary>
        /// Starts false and changes only when assigned; nothing else in this class sets it.
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; OnPropertyChanged("IsEnabled"); }
        }

        /// <summary>
        /// 扫码枪模式
        /// </summary>
        private bool isScan;
        public bool IsScan
        {
            get { return isScan; }
            set { isScan = value; OnPropertyChanged("IsScan"); }
        }


    }

    /// <summary>
    /// 共享设置实体
    /// </summary>
    public class ShareSettingInfo : BaseModel
    {
        private string id;
        /// <summary>
        /// 终端Id
        /// </summary>
        public string Id
        {
            get { return id; }
            set { id = value; OnPropertyChanged("Id"); }
        }

        /// <summary>
        /// 选中状态
        /// </summary>
        private bool check;
        /// <summary>
        /// Per-entry flag; checking one entry does not uncheck the others in ShareSettingList.
        /// </summary>
        public bool Check
        {
            get { return check; }
            set { check = value; OnPropertyChanged("Check"); }
        }
    }
}
