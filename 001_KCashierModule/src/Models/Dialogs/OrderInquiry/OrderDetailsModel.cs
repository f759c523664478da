/*
 * Bindable state for an order details view: header fields, a message with an error flag, the raw
 * detail object, and two lists paged apart from each other, goods lines and payments. SetData
 * stores the full lists in AllItems and AllPays, computes page counts by rounding up, then shows
 * page 1 of each through ShowItemPage and ShowPayPage. Those two methods rebuild Items or Pays as
 * new collections holding one page's slice. Changing PageListSize or PagePaySize after SetData
 * does not recompute the totals; SetData must run again.
 */
using K.Core.Models;
using System.Collections;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs.OrderInquiry
{
    /// <summary>
    /// 订单详情窗口（零售、门店、储值、换货、退卡）的数据：订单信息、当前页的明细与支付信息
    /// </summary>
    public class OrderDetailsModel : BaseModel
    {
        private string title;
        public string Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged("Title"); }
        }

        private string orderId;
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderId
        {
            get { return orderId; }
            set { orderId = value; OnPropertyChanged("OrderId"); }
        }

        private string vipNo;
        /// <summary>
        /// 会员号
        /// </summary>
        public string VipNo
        {
            get { return vipNo; }
            set { vipNo = value; OnPropertyChanged("VipNo"); }
        }

        private string message;
        public string Message
        {
            get { return message; }
            set { message = value; OnPropertyChanged("Message"); }
        }

        private bool isError;
        public bool IsError
        {
            get { return isError; }
            set { isError = value; OnPropertyChanged("IsError"); }
        }

        /// <summary>
        /// Typed as object; nothing in this class reads or casts it, so each reader decides what it
        /// holds.
        /// </summary>
        private object detail;
        /// <summary>
        /// 服务返回的订单详情
        /// </summary>
        public object Detail
        {
            get { return detail; }
            set { detail = value; OnPropertyChanged("Detail"); }
        }

        private ObservableCollection<object> items = new ObservableCollection<object>();
        /// <summary>
        /// 当前页的商品明细
        /// </summary>
        public ObservableCollection<object> Items
        {
            get { return items; }
            set { items = value; OnPropertyChanged("Items"); }
        }

        private ObservableCollection<object> pays = new ObservableCollection<object>();
        /// <summary>
        /// 当前页的支付信息
        /// </summary>
        public ObservableCollection<object> Pays
        {
            get { return pays; }
            set { pays = value; OnPropertyChanged("Pays"); }
        }

        private int currentListPage = 1;
        public int CurrentListPage
        {
            get { return currentListPage; }
            set { currentListPage = value; OnPropertyChanged("CurrentListPage"); }
        }

        private int totalListPage = 1;
        public int TotalListPage
        {
            get { return totalListPage; }
            set { totalListPage = value; OnPropertyChanged("TotalListPage"); }
        }

        /// <summary>
        /// Five goods lines per page by default, with six payments per page below; SetData divides
        /// by each for a non-empty list, so a size of 0 throws DivideByZeroException.
        /// </summary>
        private int pageListSize = 5;
        public int PageListSize
        {
            get { return pageListSize; }
            set { pageListSize = value; OnPropertyChanged("PageListSize"); }
        }

        private int currentPayPage = 1;
        public int CurrentPayPage
        {
            get { return currentPayPage; }
            set { currentPayPage = value; OnPropertyChanged("CurrentPayPage"); }
        }

        private int totalPayPage = 1;
        public int TotalPayPage
        {
            get { return totalPayPage; }
            set { totalPayPage = value; OnPropertyChanged("TotalPayPage"); }
        }

        private int pagePaySize = 6;
        public int PagePaySize
        {
            get { return pagePaySize; }
            set { pagePaySize = value; OnPropertyChanged("PagePaySize"); }
        }

        private bool showVipChangeBtn;
        /// <summary>
        /// 是否显示储值冲减按钮
        /// </summary>
        public bool ShowVipChangeBtn
        {
            get { return showVipChangeBtn; }
            set { showVipChangeBtn = value; OnPropertyChanged("ShowVipChangeBtn"); }
        }

        private bool canRefund;
        /// <summary>
        /// 是否可退单
        /// </summary>
        public bool CanRefund
        {
            get { return canRefund; }
            set { canRefund = value; OnPropertyChanged("CanRefund"); }
        }

        /// <summary>
        /// 全部明细
        /// </summary>
        public IList AllItems { get; set; }

        /// <summary>
        /// 全部支付信息
        /// </summary>
        public IList AllPays { get; set; }

        /// <summary>
        /// 显示第 page 页的明细（超出范围时不变）
        /// </summary>
        public void ShowItemPage(int page)
        {
            // A null list, or any page outside 1..TotalListPage, returns without touching
            // CurrentListPage or Items; for example page 0 or page 4 of 3 leaves the view as it
            // was.
            if (AllItems == null || page < 1 || page > TotalListPage) return;
            CurrentListPage = page;
            var list = new ObservableCollection<object>();
            // Copies indices from (page-1)*size up to page*size, cut off at the list length; for
            // example 12 lines at 5 per page give indices 10 and 11 on page 3.
            for (int i = (page - 1) * PageListSize; i < AllItems.Count && i < page * PageListSize; i++) list.Add(AllItems[i]);
            // Assigns a newly built collection instead of clearing the old one, so the change goes
            // out through the Items setter only once the page is filled.
            Items = list;
        }

        /// <summary>
        /// 显示第 page 页的支付信息（超出范围时不变）
        /// </summary>
        public void ShowPayPage(int page)
        {
            // Same guard as ShowItemPage, but against TotalPayPage; an empty AllPays still counts
            // one page, so page 1 shows an empty Pays.
            if (AllPays == null || page < 1 || page > TotalPayPage) return;
            CurrentPayPage = page;
            var list = new ObservableCollection<object>();
            for (int i = (page - 1) * PagePaySize; i < AllPays.Count && i < page * PagePaySize; i++) list.Add(AllPays[i]);
            Pays = list;
        }

        /// <summary>
        /// 设定明细与支付信息并显示首页；页数为向上取整
        /// </summary>
        public void SetData(IList allItems, IList allPays)
        {
            // Keeps references to the given lists without copying them; later changes to those
            // lists show only when a page is rebuilt.
            AllItems = allItems;
            AllPays = allPays;
            // Ceiling division: 11 lines at 5 per page give (11+4)/5 = 3 pages; a null or empty
            // list counts as 1 page so that page 1 stays valid.
            TotalListPage = allItems == null || allItems.Count == 0 ? 1 : (allItems.Count + PageListSize - 1) / PageListSize;
            TotalPayPage = allPays == null || allPays.Count == 0 ? 1 : (allPays.Count + PagePaySize - 1) / PagePaySize;
            // Must come after the totals are set, because ShowItemPage and ShowPayPage reject any
            // page above TotalListPage and TotalPayPage.
            ShowItemPage(1);
            ShowPayPage(1);
        }
    }
}
