/*
 * Backs a refund payment dialog. It holds the order and amount text, the paged grid of payment
 * methods, the list of payments already made with the selected one, and layout and visibility
 * flags for the view. Amounts are kept as strings, so the model does no arithmetic on them. The
 * payment-method pager swaps its arrow icons whenever CurrentPayWayPage is set, using four icon
 * paths read from application resources in the constructor, and it reads TotalPayWayPage at that
 * moment, so an instance needs a running WPF Application whose resources hold those keys.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Models;
using K.Core.Tools;

namespace K.CashierModule.Models.Dialogs
{
    public class RefundPayModel : BaseModel
    {
        /// <summary>
        /// Paths for the enabled and disabled arrow states; the constructor fills them once and
        /// only the CurrentPayWayPage setter reads them.
        /// </summary>
        private string _LeftNullIcon;
        private string _LeftFullIcon;
        private string _RightNullIcon;
        private string _RightFullIcon;

        /// <summary>
        /// 退款交易场景
        /// </summary>
        public string Scene { get; set; } = "0";
        /// <summary>
        /// Plain auto-properties like this one, flow_no and LineID raise no change notification.
        /// </summary>
        public string IsCustom { get; set; }

        private Orientation _payWayListOrientation;

        public Orientation PayWayListOrientation
        {
            get { return this._payWayListOrientation; }
            set 
            { 
                this._payWayListOrientation = value;
                OnPropertyChanged("PayWayListOrientation");
            }
        }
        private double _payWayItemWidth;

        public double PayWayItemWidth
        {
            get { return _payWayItemWidth; }
            set
            {
                _payWayItemWidth = value;
                OnPropertyChanged("PayWayItemWidth");
            }
        }


        private double _payWayItemHeight;

        public double PayWayItemHeight
        {
            get { return _payWayItemHeight; }
            set
            {
                _payWayItemHeight = value;
                OnPropertyChanged("PayWayItemHeight");
            }
        }
        private bool isShowQuery;

        public bool IsShowQuery
        {
            get { return isShowQuery; }
            set { isShowQuery = value; OnPropertyChanged("IsShowQuery"); }
        }


        private string orderID;

        public string OrderID
        {
            get { return orderID; }
            set { orderID = value; OnPropertyChanged("OrderID"); }
        }

        public string flow_no { get; set; }

        public string LineID { get; set; }

        private string waitAmt;

        public string WaitAmt
        {
            get { return waitAmt; }
            set { waitAmt = value; OnPropertyChanged("WaitAmt"); }
        }


        private string oweAmt;

        public string OweAmt
        {
            get { return oweAmt; }
            set { oweAmt = value; OnPropertyChanged("OweAmt"); }
        }


        private string input;

        public string Input
        {
            get { return input; }
            set { input = value; OnPropertyChanged("Input"); }
        }

        private string paidAmt;

        public string PaidAmt
        {
            get { return paidAmt; }
            set { paidAmt = value; OnPropertyChanged("PaidAmt"); }
        }

        private bool isEdit;

        public bool IsEdit
        {
            get { return isEdit; }
            set { isEdit = value; OnPropertyChanged("IsEdit"); }
        }

        private bool isShowWait;

        public bool IsShowWait
        {
            get { return isShowWait; }
            set { isShowWait = value; OnPropertyChanged("IsShowWait"); }
        }

        private bool isShowPayWayPage;

        public bool IsShowPayWayPage
        {
            get { return isShowPayWayPage; }
            set { isShowPayWayPage = value; OnPropertyChanged("IsShowPayWayPage"); }
        }


        private bool isShowPayListPage;

        public bool IsShowPayListPage
        {
            get { return isShowPayListPage; }
            set { isShowPayListPage = value; OnPropertyChanged("IsShowPayListPage"); }
        }


        private int currentPayListPage;

        public int CurrentPayListPage
        {
            get { return currentPayListPage; }
            set { currentPayListPage = value; OnPropertyChanged("CurrentPayListPage"); }
        }


        private int totalPayListPage;

        public int TotalPayListPage
        {
            get { return totalPayListPage; }
            set { totalPayListPage = value; OnPropertyChanged("TotalPayListPage"); }
        }

        /// <summary>
        /// Default page sizes are five for the payment list and ten for the payment methods. The
        /// model stores them but computes no page counts, so callers set TotalPayListPage and
        /// TotalPayWayPage.
        /// </summary>
        private int pagePayListSize = 5;

        public int PagePayListSize
        {
            get { return pagePayListSize; }
            set { pagePayListSize = value; OnPropertyChanged("PagePayListSize"); }
        }


        private int pagePayWaySize = 10;

        public int PagePayWaySize
        {
            get { return pagePayWaySize; }
            set { pagePayWaySize = value; OnPropertyChanged("PagePayWaySize"); }
        }


        /// <summary>
        /// Field initializers run before the constructor body, so these start with the same
        /// resource entries the constructor loads as the left disabled and right enabled icons,
        /// which matches the first page of a multi-page list.
        /// </summary>
        private string leftIcon = Application.Current.Resources["LeftIcon"].ToString();

        public string LeftIcon
        {
            get { return leftIcon; }
            set { leftIcon = value; OnPropertyChanged("LeftIcon"); }
        }

        private string rightIcon = Application.Current.Resources["RightIcon"].ToString();

        public string RightIcon
        {
            get { return rightIcon; }
            set { rightIcon = value; OnPropertyChanged("RightIcon"); }
        }

        private int currentPayWayPage;

        public int CurrentPayWayPage
        {
            get { return currentPayWayPage; }
            set 
            { 
                // Page 1 or below has nothing before it, so the left arrow shows its disabled
                // icon; page 2 and up get the enabled one.
                if (value <= 1)
                {
                    LeftIcon = this._LeftNullIcon;
                }
                else
                {
                    LeftIcon = this._LeftFullIcon;
                }

                // The right arrow is disabled only on or past the last page of a known total. With
                // 3 pages, page 3 disables it and page 2 keeps it enabled; with a total of 0 it
                // stays enabled on any page. Set TotalPayWayPage before CurrentPayWayPage, because
                // changing the total alone does not refresh either icon.
                if (value >= this.TotalPayWayPage && this.TotalPayWayPage > 0)
                {
                    RightIcon = this._RightNullIcon;
                }
                else
                {
                    RightIcon = this._RightFullIcon;
                }

                // The icons are assigned before the page number is stored, so their notifications
                // go out first.
                currentPayWayPage = value; 
                OnPropertyChanged("CurrentPayWayPage"); 
            }
        }


        private int totalPayWayPage;

        public int TotalPayWayPage
        {
            get { return totalPayWayPage; }
            set { totalPayWayPage = value; OnPropertyChanged("TotalPayWayPage"); }
        }


        private int pagePayWayColumn = 5;

        public int PagePayWayColumn
        {
            get { return pagePayWayColumn; }
            set { pagePayWayColumn = value; OnPropertyChanged("PagePayWayColumn"); }
        }

        private ObservableCollection<PayWay> payWayList = new ObservableCollection<Models.Dialogs.PayWay>();

        public ObservableCollection<PayWay> PayWayList
        {
            get { return payWayList; }
            set { payWayList = value; OnPropertyChanged("PayWayList"); }
        }


        private int _selectPayListIndex = 0;

        public int SelectPayListIndex
        {
            get { return _selectPayListIndex; }
            set { _selectPayListIndex = value; OnPropertyChanged("SelectPayListIndex"); }
        }
        /// <summary>
        /// Starts as a new PayList object instead of null so bindings to its members have something
        /// to read before any payment is selected.
        /// </summary>
        private PayList _selectPayListItem = new PayList();

        public PayList SelectPayListItem
        {
            get { return _selectPayListItem; }
            set { _selectPayListItem = value; OnPropertyChanged("SelectPayListItem"); }
        }
        private ObservableCollection<PayList> payList = new ObservableCollection<PayList>();

        public ObservableCollection<PayList> PayList
        {
            get { return payList; }
            set { payList = value; OnPropertyChanged("PayList"); }
        }

        public RefundPayModel()
        {
            // Replaces the collection from the field initializer with a fresh empty one, which
            // also raises PayList's change notification.
            this.PayList = new ObservableCollection<PayList>();
            _LeftNullIcon = Application.Current.Resources["LeftIcon"].ToString();
            _LeftFullIcon = Application.Current.Resources["LeftFullIcon"].ToString();
            _RightNullIcon = Application.Current.Resources["RightNullIcon"].ToString();
            _RightFullIcon = Application.Current.Resources["RightIcon"].ToString();
        }

        private string editName ;

        public string EditName
        {
            get { return editName; }
            // The localized prefix is added on every assignment, and the getter returns the
            // prefixed text, so setting EditName from its own value adds the prefix a second time.
            set { editName = Lang.label_nonuse + value; OnPropertyChanged("EditName"); }
        }

        private System.Windows.Visibility isShowGridPayDetail;

        public System.Windows.Visibility IsShowGridPayDetail
        {
            get { return isShowGridPayDetail; }
            set { isShowGridPayDetail = value; OnPropertyChanged("IsShowGridPayDetail"); }
        }


        /// <summary>
        /// An ARGB string with zero alpha, so the list background starts fully transparent.
        /// </summary>
        private string payListBackBrush = "#00FFFFFF";

        public string PayListBackBrush
        {
            get { return payListBackBrush; }
            set { payListBackBrush = value; OnPropertyChanged("PayListBackBrush"); }
        }


        /// <summary>
        /// Starts true, so refunding is allowed until a caller turns it off.
        /// </summary>
        private bool isEnable = true;

        /// <summary>
        /// 是否可以退款
        /// </summary>
        public bool IsEnable
        {
            get { return isEnable; }
            set { isEnable = value; OnPropertyChanged("IsEnable"); }
        }

    }    
}
