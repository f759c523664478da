/*
 * Holds the view state of the refund lookup screen: the search text and card mode, messages, the
 * found orders and the chosen one, that order's bill and goods, several panel visibility flags and
 * separate paging values for the order list, the detail lines, the payments and a general list.
 * Most properties store the value and call OnPropertyChanged with their own name; CardMode,
 * CurrDetailPage and CurrPayPage are plain auto-properties that raise nothing. No property here
 * derives its value from another; the only coupling is that assigning Txt clears CardMode.
 */
using K.Controls.Properties;
using K.Core.Models;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace K.CashierModule.Models
{
    public class RefundQueryModel : BaseModel
    {
        #region Fields
        /// <summary>
        /// Starts null, so the refund button background is unset until a caller assigns a Brush.
        /// </summary>
        private Brush _btnRefundBackground;
        /// <summary>
        /// The five Show flags start false; showReadCard further down is the only bool here that
        /// starts true.
        /// </summary>
        private bool _showNoGoods;
        private bool _showGoodsInfo;
        private bool _showRefund;
        private bool _showRefundAll;
        private bool _showRefundSuccess;
        /// <summary>
        /// Left at the Orientation default, Horizontal, until assigned.
        /// </summary>
        private Orientation _goodsListOrientation;
        private ObservableCollection<OrderGoods> _goodsDetails = new ObservableCollection<OrderGoods>();
        private string txt;
        private string tip;
        /// <summary>
        /// Starts as the Lang no-data text rather than null or empty, until a caller replaces it.
        /// </summary>
        private string msg = Lang.tip_no_data_available;
        private string maxRefundDays;
        /// <summary>
        /// _currentOrder, orders, _goodsDetails and orderBill start as new empty objects, so code
        /// reading nested members such as CurrentOrder.order_id gets null rather than a
        /// NullReferenceException on the parent.
        /// </summary>
        private Order _currentOrder = new Order();
        private ObservableCollection<Order> orders = new ObservableCollection<Order>();
        private int _currentOrderIndex;

        /// <summary>
        /// Order-list paging starts on page 1 of 1 with 7 orders per page, unlike
        /// RefundItemListModel, whose order-list page fields start at 0 with 5 per page.
        /// </summary>
        private int currentOrderListPage = 1;
        private int totalOrderListPage = 1;
        private int pageOrderListSize = 7;

        /// <summary>
        /// detailPageSize and payPageSize start at 0, as do CurrDetailPage and CurrPayPage, so
        /// these two pagings have no usable size until a caller assigns one.
        /// </summary>
        private int detailPageSize;
        private bool isShowDetailPage;

        private int payPageSize;
        private bool isShowPayPage;
        private bool isShowWait;

        /// <summary>
        /// General paging starts on page 1 of 1 with 6 rows per page, separate from the order-list,
        /// detail and payment paging above.
        /// </summary>
        private int pageSize = 6;
        private int currentPage = 1;
        private int totalPage = 1;

        private OrderBill orderBill = new OrderBill();

        private bool showReadCard = true;
        private bool isShowOrderListPage;
        #endregion

        public string CardMode { get; set; } = "";

        #region Properties
        public Brush BtnRefundBackground
        {
            get { return _btnRefundBackground; }
            set
            {
                _btnRefundBackground = value;
                OnPropertyChanged("BtnRefundBackground");
            }
        }

        public bool ShowNoGoods
        {
            get { return _showNoGoods; }
            set
            {
                _showNoGoods = value;
                OnPropertyChanged("ShowNoGoods");
            }
        }

        public bool ShowGoodsInfo
        {
            get { return _showGoodsInfo; }
            set
            {
                _showGoodsInfo = value;
                OnPropertyChanged("ShowGoodsInfo");
            }
        }

        public bool ShowRefund
        {
            get { return _showRefund; }
            set
            {
                _showRefund = value;
                OnPropertyChanged("ShowRefund");
            }
        }

        public bool ShowRefundAll
        {
            get { return _showRefundAll; }
            set
            {
                _showRefundAll = value;
                OnPropertyChanged("ShowRefundAll");
            }
        }

        public bool ShowRefundSuccess
        {
            get { return _showRefundSuccess; }
            set
            {
                _showRefundSuccess = value;
                OnPropertyChanged("ShowRefundSuccess");
            }
        }

        public Orientation GoodsListOrientation
        {
            get { return _goodsListOrientation; }
            set
            {
                _goodsListOrientation = value;
                OnPropertyChanged("GoodsListOrientation");
            }
        }

        public string Txt
        {
            get { return txt; }
            set
            {
                // Every Txt assignment first clears CardMode, so a card mode must be set after the
                // text, not before, or it is wiped; the same rule holds in QueryDialogModel.
                CardMode = "";
                txt = value;
                OnPropertyChanged("Txt");
            }
        }

        public string Tip
        {
            get { return tip; }
            set
            {
                tip = value;
                OnPropertyChanged("Tip");
            }
        }
        public string MaxRefundDays
        {
            get { return maxRefundDays; }
            set
            {
                maxRefundDays = value;
                OnPropertyChanged("MaxRefundDays");
            }
        }

        public string Msg
        {
            get { return msg; }
            set
            {
                msg = value;
                OnPropertyChanged("Msg");
            }
        }

        /// <summary>
        /// CurrentOrderIndex and CurrentOrder are stored separately; setting the index does not
        /// pick an order from Orders, and setting the order does not update the index.
        /// </summary>
        public int CurrentOrderIndex
        {
            get { return _currentOrderIndex; }
            set
            {
                _currentOrderIndex = value;
                OnPropertyChanged("CurrentOrderIndex");
            }
        }
        public Order CurrentOrder
        {
            get { return _currentOrder; }
            set
            {
                _currentOrder = value;
                OnPropertyChanged("CurrentOrder");
            }
        }
        /// <summary>
        /// Orders and GoodsDetails notify only when replaced; adding or removing items inside them
        /// does not pass through these setters.
        /// </summary>
        public ObservableCollection<Order> Orders
        {
            get { return orders; }
            set
            {
                orders = value;
                OnPropertyChanged("Orders");
            }
        }
        public ObservableCollection<OrderGoods> GoodsDetails
        {
            get { return _goodsDetails; }
            set
            {
                _goodsDetails = value;
                OnPropertyChanged("GoodsDetails");
            }
        }

        /// <summary>
        /// Replacing OrderBill calls OnPropertyChanged only for OrderBill; changes to the bill's
        /// own properties are reported by OrderBill through its own setters.
        /// </summary>
        public OrderBill OrderBill
        {
            get { return orderBill; }
            set
            {
                orderBill = value;
                OnPropertyChanged("OrderBill");
            }
        }


        /// <summary>
        /// 详情当前页码
        /// </summary>
        public int CurrDetailPage { get; set; }

        /// <summary>
        /// 详情分页条数
        /// </summary>
        public int DetailPageSize
        {
            get { return detailPageSize; }
            set
            {
                detailPageSize = value;
                OnPropertyChanged("DetailPageSize");
            }
        }

        public bool IsShowDetailPage
        {
            get { return isShowDetailPage; }
            set
            {
                isShowDetailPage = value;
                OnPropertyChanged("IsShowDetailPage");
            }
        }

        /// <summary>
        /// 支付当前页码
        /// </summary>
        public int CurrPayPage { get; set; }

        /// <summary>
        /// 支付分页条数
        /// </summary>
        public int PayPageSize
        {
            get { return payPageSize; }
            set
            {
                payPageSize = value;
                OnPropertyChanged("PayPageSize");
            }
        }

        public bool IsShowPayPage
        {
            get { return isShowPayPage; }
            set
            {
                isShowPayPage = value;
                OnPropertyChanged("IsShowPayPage");
            }
        }

        public bool IsShowWait
        {
            get
            {
                return isShowWait;
            }

            set
            {
                isShowWait = value;
                OnPropertyChanged("IsShowWait");
            }
        }

        public bool IsShowOrderListPage
        {
            get
            {
                return isShowOrderListPage;
            }

            set
            {
                isShowOrderListPage = value;
                OnPropertyChanged("IsShowOrderListPage");
            }
        }

        public int CurrentOrderListPage
        {
            get
            {
                return currentOrderListPage;
            }

            set
            {
                currentOrderListPage = value;
                OnPropertyChanged("CurrentOrderListPage");
            }
        }

        public int TotalOrderListPage
        {
            get
            {
                return totalOrderListPage;
            }

            set
            {
                totalOrderListPage = value;
                OnPropertyChanged("TotalOrderListPage");
            }
        }



        /// <summary>
        /// 订单列表分页条数
        /// </summary>
        public int PageOrderListSize
        {
            get
            {
                return pageOrderListSize;
            }
            set
            {
                pageOrderListSize = value;
                OnPropertyChanged("PageOrderListSize");
            }
        }

        /// <summary>
        /// 分页条数
        /// </summary>
        public int PageSize
        {
            get { return pageSize; }
            set
            {
                pageSize = value;
                OnPropertyChanged("PageSize");
            }
        }

        /// <summary>
        /// 当前页
        /// </summary>
        public int CurrentPage
        {
            get { return currentPage; }
            set { currentPage = value; OnPropertyChanged("CurrentPage"); }
        }

        /// <summary>
        /// 总共页码
        /// </summary>
        public int TotalPage
        {
            get { return totalPage; }
            set { totalPage = value; OnPropertyChanged("TotalPage"); }
        }

        public bool ShowReadCard
        {
            get { return showReadCard; }
            set
            {
                showReadCard = value;
                OnPropertyChanged("ShowReadCard");
            }
        }

        #endregion
    }
}
