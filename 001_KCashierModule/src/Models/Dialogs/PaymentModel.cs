/*
 * Bindable state for the main payment dialog. It covers the layout and paging of payment-way
 * items, the paged list of PayList rows and its selection, and order discounts. It also holds
 * owed, waiting, paid and gift amounts, input text, failure text with its quick key and operation,
 * and several loading and state flags. Every setter stores the value and calls OnPropertyChanged
 * with its literal property name, without comparing old and new values. No property is computed
 * from another here, so page counts, selection and amounts must all be set by the code that drives
 * the dialog.
 */
using K.Core.Models;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace K.CashierModule.Models.Dialogs
{
    public class PaymentModel : BaseModel
    {
        /// <summary>
        /// Uses the WPF Orientation enum; left unassigned it is Horizontal, its zero value.
        /// </summary>
        private Orientation _payWayListOrientation;

        public Orientation PayWayListOrientation
        {
            get { return _payWayListOrientation; }
            set { _payWayListOrientation = value; OnPropertyChanged("PayWayListOrientation"); }
        }

        private string _loadStr;

        public string LoadStr
        {
            get { return _loadStr; }
            set { _loadStr = value; OnPropertyChanged("LoadStr"); }
        }

        /// <summary>
        /// Item width and height are stored as doubles and start at 0 until set.
        /// </summary>
        private double _payWayItemWidth;

        public double PayWayItemWidth
        {
            get { return _payWayItemWidth; }
            set { _payWayItemWidth = value; OnPropertyChanged("PayWayItemWidth"); }
        }

        private double _payWayItemHeight;

        public double PayWayItemHeight
        {
            get { return _payWayItemHeight; }
            set { _payWayItemHeight = value; OnPropertyChanged("PayWayItemHeight"); }
        }

        /// <summary>
        /// Starts empty. Adding or removing payment ways is reported by ObservableCollection, while
        /// swapping in a new collection goes through the "PayWayList" notification.
        /// </summary>
        private ObservableCollection<PayWay> _payWayList = new ObservableCollection<PayWay>();

        public ObservableCollection<PayWay> PayWayList
        {
            get { return _payWayList; }
            set { _payWayList = value; OnPropertyChanged("PayWayList"); }
        }

        /// <summary>
        /// ShowWait, ShowLoadingVis and ShowVipPayLoadVis are independent bools; setting one does
        /// not clear the others.
        /// </summary>
        private bool _showWait;

        public bool ShowWait
        {
            get { return _showWait; }
            set { _showWait = value; OnPropertyChanged("ShowWait"); }
        }

        private bool _showLoadingVis;

        public bool ShowLoadingVis
        {
            get { return _showLoadingVis; }
            set { _showLoadingVis = value; OnPropertyChanged("ShowLoadingVis"); }
        }

        private bool _showVipPayLoadVis;

        public bool ShowVipPayLoadVis
        {
            get { return _showVipPayLoadVis; }
            set { _showVipPayLoadVis = value; OnPropertyChanged("ShowVipPayLoadVis"); }
        }

        private bool _isShowDefaultPayDesc;

        public bool IsShowDefaultPayDesc
        {
            get { return _isShowDefaultPayDesc; }
            set { _isShowDefaultPayDesc = value; OnPropertyChanged("IsShowDefaultPayDesc"); }
        }

        /// <summary>
        /// Current and total page numbers start at 0 and are plain ints; nothing here keeps
        /// CurrentPayWayPage within TotalPayWayPage or recomputes the total when PayWayList
        /// changes.
        /// </summary>
        private int _currentPayWayPage;

        public int CurrentPayWayPage
        {
            get { return _currentPayWayPage; }
            set { _currentPayWayPage = value; OnPropertyChanged("CurrentPayWayPage"); }
        }

        private int _totalPayWayPage;

        public int TotalPayWayPage
        {
            get { return _totalPayWayPage; }
            set { _totalPayWayPage = value; OnPropertyChanged("TotalPayWayPage"); }
        }

        /// <summary>
        /// The pay-list pager works the same way and is independent of the pay-way pager.
        /// </summary>
        private int _currentPayListPage;

        public int CurrentPayListPage
        {
            get { return _currentPayListPage; }
            set { _currentPayListPage = value; OnPropertyChanged("CurrentPayListPage"); }
        }

        private int _totalPayListPage;

        public int TotalPayListPage
        {
            get { return _totalPayListPage; }
            set { _totalPayListPage = value; OnPropertyChanged("TotalPayListPage"); }
        }

        /// <summary>
        /// Starts empty; the IsSelect flags on these PayList rows are separate from
        /// SelectPayListItem and SelectPayListIndex below.
        /// </summary>
        private ObservableCollection<PayList> _payList = new ObservableCollection<PayList>();

        public ObservableCollection<PayList> PayList
        {
            get { return _payList; }
            set { _payList = value; OnPropertyChanged("PayList"); }
        }

        /// <summary>
        /// DiscountInfo rows for the order, starting as an empty collection.
        /// </summary>
        private ObservableCollection<DiscountInfo> _orderDiscounts = new ObservableCollection<DiscountInfo>();

        public ObservableCollection<DiscountInfo> OrderDiscounts
        {
            get { return _orderDiscounts; }
            set { _orderDiscounts = value; OnPropertyChanged("OrderDiscounts"); }
        }

        private string _currAmtNotify;

        public string CurrAmtNotify
        {
            get { return _currAmtNotify; }
            set { _currAmtNotify = value; OnPropertyChanged("CurrAmtNotify"); }
        }

        /// <summary>
        /// Null until set, unlike the regex strings PayInModel fills in by default.
        /// </summary>
        private string _regexStr;

        public string RegexStr
        {
            get { return _regexStr; }
            set { _regexStr = value; OnPropertyChanged("RegexStr"); }
        }

        /// <summary>
        /// WaitAmt, OweAmt, PaidAmt and GiftAmt are separate strings; this class never adds or
        /// compares them.
        /// </summary>
        private string _waitAmt;

        public string WaitAmt
        {
            get { return _waitAmt; }
            set { _waitAmt = value; OnPropertyChanged("WaitAmt"); }
        }

        private string _oweAmt;

        public string OweAmt
        {
            get { return _oweAmt; }
            set { _oweAmt = value; OnPropertyChanged("OweAmt"); }
        }

        private string _input;

        public string Input
        {
            get { return _input; }
            set { _input = value; OnPropertyChanged("Input"); }
        }

        /// <summary>
        /// PayFailMessage, PayFailQuickkey and PayFailOperate are set independently, so clearing
        /// one leaves the others in place.
        /// </summary>
        private string _payFailMessage;

        public string PayFailMessage
        {
            get { return _payFailMessage; }
            set { _payFailMessage = value; OnPropertyChanged("PayFailMessage"); }
        }

        private string _payFailQuickkey;

        public string PayFailQuickkey
        {
            get { return _payFailQuickkey; }
            set { _payFailQuickkey = value; OnPropertyChanged("PayFailQuickkey"); }
        }

        private string _payFailOperate;

        public string PayFailOperate
        {
            get { return _payFailOperate; }
            set { _payFailOperate = value; OnPropertyChanged("PayFailOperate"); }
        }

        private string _order_id;

        public string Order_id
        {
            get { return _order_id; }
            set { _order_id = value; OnPropertyChanged("Order_id"); }
        }

        private string _voiceType;

        public string VoiceType
        {
            get { return _voiceType; }
            set { _voiceType = value; OnPropertyChanged("VoiceType"); }
        }

        private bool _isShowOrderOperte;

        public bool IsShowOrderOperte
        {
            get { return _isShowOrderOperte; }
            set { _isShowOrderOperte = value; OnPropertyChanged("IsShowOrderOperte"); }
        }

        /// <summary>
        /// Page sizes and the column count start at 0 until assigned; any division by
        /// PagePayListSize or PagePayWaySize before then would divide by zero.
        /// </summary>
        private int _pagePayListSize;

        public int PagePayListSize
        {
            get { return _pagePayListSize; }
            set { _pagePayListSize = value; OnPropertyChanged("PagePayListSize"); }
        }

        private int _pagePayWayColumn;

        public int PagePayWayColumn
        {
            get { return _pagePayWayColumn; }
            set { _pagePayWayColumn = value; OnPropertyChanged("PagePayWayColumn"); }
        }

        private int _pagePayWaySize;

        public int PagePayWaySize
        {
            get { return _pagePayWaySize; }
            set { _pagePayWaySize = value; OnPropertyChanged("PagePayWaySize"); }
        }

        private string _paidAmt;

        public string PaidAmt
        {
            get { return _paidAmt; }
            set { _paidAmt = value; OnPropertyChanged("PaidAmt"); }
        }

        /// <summary>
        /// Starts at 0, which is also the first list position. It is not updated when
        /// SelectPayListItem changes, so the two must be set together.
        /// </summary>
        private int _selectPayListIndex;

        public int SelectPayListIndex
        {
            get { return _selectPayListIndex; }
            set { _selectPayListIndex = value; OnPropertyChanged("SelectPayListIndex"); }
        }

        private string _editName;

        public string EditName
        {
            get { return _editName; }
            set { _editName = value; OnPropertyChanged("EditName"); }
        }

        /// <summary>
        /// Null until assigned; this class does not check that the item belongs to PayList.
        /// </summary>
        private PayList _selectPayListItem;

        public PayList SelectPayListItem
        {
            get { return _selectPayListItem; }
            set { _selectPayListItem = value; OnPropertyChanged("SelectPayListItem"); }
        }

        /// <summary>
        /// IsEdit, IsEnable, IsFinished and IsWaitLoding all start false until assigned; IsEnable
        /// in particular is false rather than true by default.
        /// </summary>
        private bool _isEdit;

        public bool IsEdit
        {
            get { return _isEdit; }
            set { _isEdit = value; OnPropertyChanged("IsEdit"); }
        }

        private string _giftAmt;

        public string GiftAmt
        {
            get { return _giftAmt; }
            set { _giftAmt = value; OnPropertyChanged("GiftAmt"); }
        }

        private bool _isWaitLoding;

        public bool IsWaitLoding
        {
            get { return _isWaitLoding; }
            set { _isWaitLoding = value; OnPropertyChanged("IsWaitLoding"); }
        }

        private bool _isEnable;

        public bool IsEnable
        {
            get { return _isEnable; }
            set { _isEnable = value; OnPropertyChanged("IsEnable"); }
        }

        private bool _isFinished;

        public bool IsFinished
        {
            get { return _isFinished; }
            set { _isFinished = value; OnPropertyChanged("IsFinished"); }
        }

        /// <summary>
        /// Err_msg, VipPayWaitTitle and Content are null until set, like every string property
        /// here.
        /// </summary>
        private string _err_msg;

        public string Err_msg
        {
            get { return _err_msg; }
            set { _err_msg = value; OnPropertyChanged("Err_msg"); }
        }

        private string _vipPayWaitTitle;

        public string VipPayWaitTitle
        {
            get { return _vipPayWaitTitle; }
            set { _vipPayWaitTitle = value; OnPropertyChanged("VipPayWaitTitle"); }
        }

        private string _content;

        public string Content
        {
            get { return _content; }
            set { _content = value; OnPropertyChanged("Content"); }
        }
    }
}
