/*
 * Holds the bindable state of a dialog that shows one credit (on-account) order: its header
 * fields, member details, money totals, a list of statement rows and two separately paged lists.
 * Each property wraps a private field and, when set, calls the inherited OnPropertyChanged with
 * its own name as a string literal, so renaming a property means updating that literal too.
 * Setters never compare the old and new values, so assigning the same value still raises a
 * notification. Amounts and times are held as preformatted strings, and the model does no
 * arithmetic or parsing; every value comes from whoever fills it.
 */
using K.Core.Models;
using K.Model.Responses;

using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs.OrderInquiry
{
    public class DebtRepaymentDetailsModel : BaseModel
    {
        private string _title;
        /// <summary>
        /// 赊帐的标题是个人还是团队
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }
        private string orderId;
        /// <summary>
        /// 单号
        /// </summary>
		public string OrderId
        {
            get { return orderId; }
            set
            {
                orderId = value;
                OnPropertyChanged("OrderId");
            }
        }
        private string message;
        /// <summary>
        /// 消息通知
        /// </summary>
		public string Message
        {
            get { return message; }
            set
            {
                message = value;
                OnPropertyChanged("Message");
            }
        }
        /// <summary>
        /// IsError is independent of Message, since neither setter touches the other. Clearing
        /// Message leaves the warning style in place, so the two have to be set together to show or
        /// hide a warning.
        /// </summary>
        private bool isError;
        /// <summary>
        /// 警告样式
        /// </summary>
        public bool IsError
        {
            get { return isError; }
            set
            {
                isError = value;
                OnPropertyChanged("IsError");
            }
        }

        private string shop_no;
        /// <summary>
        /// 门店号
        /// </summary>
        public string Shop_no
        {
            get { return shop_no; }
            set
            {
                shop_no = value;
                OnPropertyChanged("Shop_no");
            }
        }

        private string cashier_name;
        /// <summary>
        /// 收银员
        /// </summary>
        public string Cashier_name
        {
            get { return cashier_name; }
            set
            {
                cashier_name = value;
                OnPropertyChanged("Cashier_name");
            }
        }

        private string pos_no;
        /// <summary>
        /// 收银机
        /// </summary>
        public string Pos_no
        {
            get { return pos_no; }
            set
            {
                pos_no = value;
                OnPropertyChanged("Pos_no");
            }
        }

        private string order_time;
        /// <summary>
        /// 交易时间
        /// </summary>
        public string Order_time
        {
            get { return order_time; }
            set
            {
                order_time = value;
                OnPropertyChanged("Order_time");
            }
        }

        private string vip_no;
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string Vip_no
        {
            get { return vip_no; }
            set
            {
                vip_no = value;
                OnPropertyChanged("Vip_no");
            }
        }

        private string vip_name;
        /// <summary>
        /// 会员姓名
        /// </summary>
        public string Vip_name
        {
            get { return vip_name; }
            set
            {
                vip_name = value;
                OnPropertyChanged("Vip_name");
            }
        }

        private string vip_phone;
        /// <summary>
        /// 会员手机号
        /// </summary>
        public string Vip_phone
        {
            get { return vip_phone; }
            set
            {
                vip_phone = value;
                OnPropertyChanged("Vip_phone");
            }
        }
        /// <summary>
        /// The five money strings below do not depend on each other. Setting TotalReceivables does
        /// not recompute TotalAmountStillOwed or RemainingMoneyToBeRepaid, so callers must assign
        /// every figure that changed.
        /// </summary>
        private string _totalReceivables;
        /// <summary>
        /// 应收金额
        /// </summary>
        public string TotalReceivables
        {
            get { return _totalReceivables; }
            set
            {
                _totalReceivables = value;
                OnPropertyChanged("TotalReceivables");
            }
        }
        private string _totalHistoryCollected;
        /// <summary>
        /// 已累计收款
        /// </summary>
        public string TotalHistoryCollected
        {
            get { return _totalHistoryCollected; }
            set
            {
                _totalHistoryCollected = value;
                OnPropertyChanged("TotalHistoryCollected");
            }
        }
        private string _totalAmountStillOwed;
        /// <summary>
        /// 剩余未还金额
        /// </summary>
        public string TotalAmountStillOwed
        {
            get { return _totalAmountStillOwed; }
            set
            {
                _totalAmountStillOwed = value;
                OnPropertyChanged("TotalAmountStillOwed");
            }
        }
        private string _totalAmountOfRepayment;
        /// <summary>
        /// 已还款的总金额
        /// </summary>
        public string TotalAmountOfRepayment
        {
            get { return _totalAmountOfRepayment; }
            set
            {
                _totalAmountOfRepayment = value;
                OnPropertyChanged("TotalAmountOfRepayment");
            }
        }
        private string _remainingMoneyToBeRepaid;
        /// <summary>
        /// 剩余还款
        /// </summary>
        public string RemainingMoneyToBeRepaid
        {
            get { return _remainingMoneyToBeRepaid; }
            set
            {
                _remainingMoneyToBeRepaid = value;
                OnPropertyChanged("RemainingMoneyToBeRepaid");
            }
        }


        /// <summary>
        /// This setter notifies only when the whole collection is replaced; adding or removing rows
        /// in the existing ObservableCollection is reported by that collection's own change events.
        /// The field starts null, so a bound list shows nothing until a collection is assigned.
        /// </summary>
        private ObservableCollection<QueryStoredetailsInfo> _orderinfo;
        /// <summary>
        /// 对账单详情
        /// </summary>
        public ObservableCollection<QueryStoredetailsInfo> OrderInfo
        {
            get { return _orderinfo; }
            set { _orderinfo = value; OnPropertyChanged("OrderInfo"); }
        }

        private bool isShowListPage;
        /// <summary>
        /// 是否显示账单详情分页
        /// </summary>
        public bool IsShowListPage
        {
            get { return isShowListPage; }
            set
            {
                isShowListPage = value;
                OnPropertyChanged("IsShowListPage");
            }
        }

        /// <summary>
        /// Statement-list paging starts on page 1 of 1. No setter clamps, so keeping
        /// CurrentListPage between 1 and TotalListPage is up to the code that moves between pages.
        /// </summary>
        private int currentListPage=1;

        public int CurrentListPage
        {
            get { return currentListPage; }
            set
            {
                currentListPage = value;
                OnPropertyChanged("CurrentListPage");
            }
        }
        private int totalListPage=1;

        public int TotalListPage
        {
            get { return totalListPage; }
            set
            {
                totalListPage = value;
                OnPropertyChanged("TotalListPage");
            }
        }
        /// <summary>
        /// Defaults to 10 rows per page for the statement list. Changing it does not recompute
        /// TotalListPage or reset CurrentListPage; whoever changes it must update those as well.
        /// </summary>
        private int pageListSize = 10;

        public int PageListSize
        {
            get { return pageListSize; }
            set { pageListSize = value; OnPropertyChanged("PageListSize"); }
        }
        /// <summary>
        /// The repayment-record list pages on its own, with its own visibility flag, page counters
        /// and page size. Moving through one list never changes the other's values.
        /// </summary>
        private bool isShowPayPage;
        /// <summary>
        /// 赊账还款记录
        /// </summary>
        public bool IsShowPayPage
        {
            get { return isShowPayPage; }
            set
            {
                isShowPayPage = value;
                OnPropertyChanged("IsShowPayPage");
            }
        }

        private int currentPayPage = 1;

        public int CurrentPayPage
        {
            get { return currentPayPage; }
            set
            {
                currentPayPage = value;
                OnPropertyChanged("CurrentPayPage");
            }
        }
        private int totalPayPage = 1;

        public int TotalPayPage
        {
            get { return totalPayPage; }
            set
            {
                totalPayPage = value;
                OnPropertyChanged("TotalPayPage");
            }
        }
        /// <summary>
        /// Defaults to 13 rows, not the 10 of the statement list. Like the other paging values,
        /// setting it does not update the page counts.
        /// </summary>
        private int pagePaySize = 13;

        public int PagePaySize
        {
            get { return pagePaySize; }
            set { pagePaySize = value; OnPropertyChanged("PagePaySize"); }
        }

    }
}
