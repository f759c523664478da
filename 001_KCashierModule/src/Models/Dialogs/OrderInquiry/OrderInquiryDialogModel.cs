/*
 * Holds the view state of an order inquiry dialog: four category titles, date filters, the current
 * page of OrderInquiryInfo rows, paging counters and buttons, a keyword box with a card mode, sync
 * counts and controls, and layout values such as column widths and a time column's visibility.
 * Most setters store and raise a change notice. OldDayId and CardMode raise none, and Keyword also
 * clears CardMode. The class computes nothing about pages or rows; callers keep CurPage, TotalPage
 * and the button flags in step with OrderList.
 */
using K.Controls.Properties;
using K.Core.Models;
using System.Collections.ObjectModel;
using System.Windows;

namespace K.CashierModule.Models.Dialogs.OrderInquiry
{
    public class OrderInquiryDialogModel : BaseModel
    {
        /// <summary>
        /// Each title object is created up front, so reads such as RetailTitle.Name do not meet a
        /// null title unless a setter later assigns null.
        /// </summary>
        private OrderInquiryTitle retailTitle = new OrderInquiryTitle();
        /// <summary>
        /// 零售标题
        /// </summary>
        public OrderInquiryTitle RetailTitle
        {
            get { return retailTitle; }
            set
            {
                retailTitle = value;
                this.OnPropertyChanged("RetailTitle");
            }
        }

        private OrderInquiryTitle rechargeTitle = new OrderInquiryTitle();
        /// <summary>
        /// 储值标题
        /// </summary>
        public OrderInquiryTitle RechargeTitle
        {
            get { return rechargeTitle; }
            set
            {
                rechargeTitle = value;
                this.OnPropertyChanged("RechargeTitle");
            }
        }

        private OrderInquiryTitle unsyncTitle = new OrderInquiryTitle();
        /// <summary>
        /// 未同步标题
        /// </summary>
        public OrderInquiryTitle UnsyncTitle
        {
            get { return unsyncTitle; }
            set
            {
                unsyncTitle = value;
                this.OnPropertyChanged("UnsyncTitle");
            }
        }

        /// <summary>
        /// Starts as its own new object, separate from RechargeTitle, so the two keep independent
        /// state.
        /// </summary>
        private OrderInquiryTitle storeTitle = new OrderInquiryTitle();
        /// <summary>
        /// 储值标题
        /// </summary>
        public OrderInquiryTitle StoreTitle
        {
            get { return storeTitle; }
            set
            {
                storeTitle = value;
                this.OnPropertyChanged("StoreTitle");
            }
        }

        /// <summary>
        /// Both lists start empty rather than null, so callers can add at once. Replacing a list
        /// through its setter raises a notice, while changes inside it are reported by
        /// ObservableCollection.
        /// </summary>
        private ObservableCollection<DateInfo> dateList = new ObservableCollection<DateInfo>();
        /// <summary>
        /// 日期列表
        /// </summary>
        public ObservableCollection<DateInfo> DateList
        {
            get { return dateList; }
            set
            {
                dateList = value;
                this.OnPropertyChanged("DateList");
            }
        }

        private ObservableCollection<OrderInquiryInfo> orderList = new ObservableCollection<OrderInquiryInfo>();
        /// <summary>
        /// 订单信息
        /// </summary>
        public ObservableCollection<OrderInquiryInfo> OrderList
        {
            get { return orderList; }
            set
            {
                orderList = value;
                this.OnPropertyChanged("OrderList");
            }
        }
        /// <summary>
        /// Starts at 1; nothing here caps it against TotalPage.
        /// </summary>
        private int _currentPageBtnMax = 1;
        /// <summary>
        /// 当面最大页码
        /// </summary>
        public int CurrentPageBtnMax
        {
            get { return _currentPageBtnMax; }
            set
            {
                _currentPageBtnMax = value;
                this.OnPropertyChanged("CurrentPageBtnMax");
            }
        }

        /// <summary>
        /// Both paging button flags start false, so both buttons begin disabled.
        /// </summary>
        private bool _isUpBtnEnabled;
        /// <summary>
        /// 页面切换上翻按钮启用状态
        /// </summary>
        public bool IsUpBtnEnabled
        {
            get { return _isUpBtnEnabled; }
            set
            {
                _isUpBtnEnabled = value;
                this.OnPropertyChanged("IsUpBtnEnabled");
            }
        }

        private bool _isDownBtnEnabled;
        /// <summary>
        /// 页面切换下翻按钮启用状态
        /// </summary>
        public bool IsDownBtnEnabled
        {
            get { return _isDownBtnEnabled; }
            set
            {
                _isDownBtnEnabled = value;
                this.OnPropertyChanged("IsDownBtnEnabled");
            }
        }

        private string _oldDayId;
        /// <summary>
        /// 上次点击的时间
        /// </summary>
        public string OldDayId
        {
            get { return _oldDayId; }
            // The setter raises no change notice, so a bound view is not told when this value
            // changes.
            set
            {
                _oldDayId = value;
            }
        }
        /// <summary>
        /// 查询提示
        /// </summary>
        private string keyword = "";
        /// <summary>
        /// Default width of the keyword box is 486; the keyword's backing field above starts as an
        /// empty string rather than null.
        /// </summary>
        private double keywordTxtWidth = 486;
        /// <summary>
        /// 关键字
        /// </summary>
        public string Keyword
        {
            get { return keyword; }
            set
            {
                // CardMode is cleared before the keyword is stored, so any keyword assignment,
                // even to the same text, drops an earlier card mode. Code that sets both must set
                // Keyword first and CardMode after.
                this.CardMode = "";                
                keyword = value;                
                this.OnPropertyChanged("Keyword");
            }
        }
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardMode { set; get; } = "";
        /// <summary>
        /// 查询提示框的宽
        /// </summary>
        public double KeywordTxtWidth
        {
            get { return keywordTxtWidth; }
            set
            {
                keywordTxtWidth = value;
                this.OnPropertyChanged("KeywordTxtWidth");
            }
        }
        /// <summary>
        /// 是否开启快捷设置
        /// </summary>
        private bool isFast = false;
        public bool IsFast
        {
            get { return isFast; }
            set
            {
                isFast = value;
                this.OnPropertyChanged("IsFast");
            }
        }
        /// <summary>
        /// 是否错误信息
        /// </summary>
        private bool isShowMsg = false;
        public bool IsShowMsg
        {
            get { return isShowMsg; }
            set
            {
                isShowMsg = value;
                this.OnPropertyChanged("IsShowMsg");
            }
        }

        private string msg;
        public string Msg
        {
            get { return msg; }
            set
            {
                msg = value;
                this.OnPropertyChanged("Msg");
            }
        }

        /// <summary>
        /// 是否显示分页
        /// </summary>
        private bool isShowPage = false;
        public bool IsShowPage
        {
            get { return isShowPage; }
            set
            {
                isShowPage = value;
                this.OnPropertyChanged("IsShowPage");
            }
        }
        /// <summary>
        /// Paging starts at page 1 of 0 pages with IsShowPage false; nothing here updates these
        /// when OrderList changes.
        /// </summary>
        private int curPage = 1;
        /// <summary>
        /// 当前页
        /// </summary>
        public int CurPage
        {
            get { return curPage; }
            set
            {
                curPage = value;
                this.OnPropertyChanged("CurPage");
            }
        }
        private int totalPage = 0;
        /// <summary>
        /// 总页数
        /// </summary>
        public int TotalPage
        {
            get { return totalPage; }
            set
            {
                totalPage = value;
                this.OnPropertyChanged("TotalPage");
            }
        }

        private bool isShowWait = false;
        /// <summary>
        /// 是否正在获取数据
        /// </summary>
        public bool IsShowWait
        {
            get { return isShowWait; }
            set
            {
                isShowWait = value;
                this.OnPropertyChanged("IsShowWait");
            }
        }
        /// <summary>
        /// The unsynced count is text, empty by default, not a number.
        /// </summary>
        private string syncQty = "";
        /// <summary>
        /// 未同步数量
        /// </summary>
        public string SyncQty
        {
            get
            {
                return syncQty;
            }

            set
            {
                syncQty = value;
                this.OnPropertyChanged("SyncQty");
            }
        }
        /// <summary>
        /// IsSync and IsSyncEnabed both start false and are independent; setting one does not
        /// change the other.
        /// </summary>
        private bool isSync = false;
        /// <summary>
        /// 是否执行同步
        /// </summary>
        public bool IsSync
        {
            get { return isSync; }
            set
            {
                isSync = value;
                this.OnPropertyChanged("IsSync");
            }
        }
        private bool isSyncEnabed = false;
        /// <summary>
        /// 是否启用同步按钮
        /// </summary>
        public bool IsSyncEnabed
        {
            get { return isSyncEnabed; }
            set
            {
                isSyncEnabed = value;
                this.OnPropertyChanged("IsSyncEnabed");
            }
        }

        /// <summary>
        /// The default colour text comes from the CommonDescBrush application resource at
        /// construction. Application.Current must therefore exist and hold that key, or the indexer
        /// returns null and the ToString call throws.
        /// </summary>
        private string syncForBrush = Application.Current.Resources["CommonDescBrush"].ToString();
        public string SyncForBrush
        {
            get
            {
                return syncForBrush;
            }

            set
            {
                syncForBrush = value;
                this.OnPropertyChanged("SyncForBrush");
            }
        }

        /// <summary>
        /// The operation column defaults to 128 wide and the time font to 22; both are stored as
        /// given.
        /// </summary>
        private double operWidth = 128;
        /// <summary>
        /// 操作列宽度
        /// </summary>
        public double OperWidth
        {
            get { return operWidth; }
            set
            {
                operWidth = value;
                this.OnPropertyChanged("OperWidth");
            }
        }
       
        private bool showReadCard = true;
        /// <summary>
        /// 是否显示读卡
        /// </summary>
        public bool ShowReadCard
        {
            get { return showReadCard; }
            set
            {
                showReadCard = value;
                this.OnPropertyChanged("ShowReadCard");
            }
        }

        private double timeFontSize = 22;
        /// <summary>
        /// 时间字体大小
        /// </summary>
        public double TimeFontSize
        {
            get { return timeFontSize; }
            set
            {
                timeFontSize = value;
                this.OnPropertyChanged("TimeFontSize");
            }
        }
        /// <summary>
        /// Uses Visibility rather than a bool and starts Collapsed, so the time column stays hidden
        /// until set to Visible.
        /// </summary>
        private Visibility isShowTimeColumn = Visibility.Collapsed;
        /// <summary>
        /// 是否显示时间列
        /// </summary>
        public Visibility IsShowTimeColumn
        {
            get { return isShowTimeColumn; }
            set
            {
                isShowTimeColumn = value;
                this.OnPropertyChanged("IsShowTimeColumn");
            }
        }
        /// <summary>
        /// 订单时间标题
        /// </summary>
        private string orderVipTimeHerder = Lang.label_order_number_time;
        /// <summary>
        /// 订单时间标题
        /// </summary>
        public string OrderVipTimeHerder
        {
            // Default header text comes from Lang, read once at construction.
            get { return orderVipTimeHerder; }
            set
            {
                orderVipTimeHerder = value;
                this.OnPropertyChanged("OrderVipTimeHerder");
            }
        }       

    }
}
