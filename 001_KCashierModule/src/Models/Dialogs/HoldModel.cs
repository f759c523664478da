/*
 * Holds the bindable state of a dialog that lists Hold entries alongside HoldDetail rows, with
 * paging. The constructor creates empty collections for the list, the detail and their two
 * _Pagination counterparts, plus an empty Hold for ListHoldItem, so none of them is null when
 * first bound. There are two independent paging sets: CurrentPage, PageSize and TotalPage start at
 * 1, 8 and 1, and the _Order set, in the section marked for training mode, starts at 1, 9 and 1.
 * The class stores page numbers but computes none of them. Most setters pass the property name to
 * OnPropertyChanged, but the two _Pagination lists are auto-properties that report nothing.
 */
using K.Core.Models;
using System.Windows;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs
{

    public class HoldModel : BaseModel
    {
        #region 属性
        /// <summary>
        /// The close-button layout starts at width 249 with a zero Thickness margin; both setters
        /// report their change.
        /// </summary>
        private double _btnCloseWidth = 249;
        private Thickness _btnCloseMargin = new Thickness(0);
        public double BtnCloseWidth
        {
            get { return _btnCloseWidth; }
            set
            {
                _btnCloseWidth = value;
                OnPropertyChanged("BtnCloseWidth");
            }
        }
        public Thickness BtnCloseMargin
        {
            get { return _btnCloseMargin; }
            set
            {
                _btnCloseMargin = value;
                OnPropertyChanged("BtnCloseMargin");
            }
        }
        #endregion 属性

        #region
        public HoldModel()
        {
            ListHold = new ObservableCollection<Hold>();
            ListHold_Pagination = new ObservableCollection<Hold>();
            ListHoldDetail = new ObservableCollection<HoldDetail>();
            ListHoldDetail_Pagination = new ObservableCollection<HoldDetail>();
            // ListHoldItem starts as a new Hold rather than null, so bindings to its members have
            // an object to read.
            ListHoldItem = new Hold();
        }
        #endregion
        #region 训练模式下 订单列表分页
        private int _currentPage_Order = 1;
        public int CurrentPage_Order
        {
            get { return _currentPage_Order; }
            set
            {
                _currentPage_Order = value;
                OnPropertyChanged("CurrentPage_Order");
            }
        }
        /// <summary>
        /// This differs from PageSize, which starts at 8; neither paging set reads the other.
        /// </summary>
        private int _pageSize_Order = 9;//实际只有9行
        public int PageSize_Order
        {
            get { return _pageSize_Order; }
            set
            {
                _pageSize_Order = value;
                OnPropertyChanged("PageSize_Order");
            }
        }
        private int _totalPage_Order = 1;
        public int TotalPage_Order
        {
            get { return _totalPage_Order; }
            set
            {
                _totalPage_Order = value;
                OnPropertyChanged("TotalPage_Order");
            }
        }
        #endregion

        #region 渲染hold列表
        private ObservableCollection<Hold> listHold;
        public ObservableCollection<Hold> ListHold
        {
            get { return listHold; }
            set
            {
                listHold = value;
                OnPropertyChanged("ListHold");
            }
        }

        /// <summary>
        /// ListHoldIndex starts at 0. It is not checked against ListHold's count and is not kept in
        /// step with ListHoldItem.
        /// </summary>
        private int _listHoldIndex;
        public int ListHoldIndex
        {
            get { return _listHoldIndex; }
            set
            {
                _listHoldIndex = value;
                OnPropertyChanged("ListHoldIndex");
            }
        }

        private Hold _listHoldItem;
        public Hold ListHoldItem
        {
            get { return _listHoldItem; }
            set
            {
                _listHoldItem = value;
                OnPropertyChanged("ListHoldItem");
            }
        }
        #endregion

        #region 渲染hold列表时 分页相关
        private int _currentPage = 1;
        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                OnPropertyChanged("CurrentPage");
            }
        }

        private int _pageSize = 8;
        public int PageSize
        {
            get { return _pageSize; }
            set
            {
                _pageSize = value;
                OnPropertyChanged("PageSize");
            }
        }
        private int _totalPage = 1;
        public int TotalPage
        {
            get { return _totalPage; }
            set
            {
                _totalPage = value;
                OnPropertyChanged("TotalPage");
            }
        }
        #endregion

        #region 渲染hold详细列表相关
        private ObservableCollection<HoldDetail> listHoldDetail;
        public ObservableCollection<HoldDetail> ListHoldDetail
        {
            get { return listHoldDetail; }
            set
            {
                listHoldDetail = value;
                OnPropertyChanged("ListHoldDetail");
            }
        }

        /// <summary>
        /// As an auto-property, reassigning this collection raises no change notification, unlike
        /// ListHoldDetail, so a replacement goes unreported.
        /// </summary>
        public ObservableCollection<HoldDetail> ListHoldDetail_Pagination { get; set; } //存储全部数据

        /// <summary>
        /// The same applies to Hold entries: the constructor creates this collection, but replacing
        /// it is never reported.
        /// </summary>
        public ObservableCollection<Hold> ListHold_Pagination { get; set; }
        #endregion

        #region 是否显示loading界面
        private bool _showLoadingVis;

        /// <summary>
        /// Defaults to false, so the loading view stays off until it is set.
        /// </summary>
        public bool ShowLoadingVis
        {
            get { return _showLoadingVis; }
            set
            {
                _showLoadingVis = value;
                OnPropertyChanged("ShowLoadingVis");
            }
        }
        #endregion
    }
    /// <summary>
    /// Each value is stored as text. Because the fields are public, writing code, name or the
    /// others directly bypasses the properties and their OnPropertyChanged call.
    /// </summary>
    public class HoldDetail : BaseModel
    {
        #region 属性
        public string code;   //商品编码
        public string name;   //商品名称
        public string unit;   //单位
        public string price;   //正常售价、如果是打折商品，展示折扣售价，如果有特殊议价，展示议价后的单价，如果是赠品，展示0，退货展示负值
        public string qty;   //购买数量
        public string amt;   //总价
        public string Code
        {
            get { return code; }
            set { code = value; OnPropertyChanged("Code"); }
        }
        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }
        public string Unit
        {
            get { return unit; }
            set { unit = value; OnPropertyChanged("Unit"); }
        }
        public string Price
        {
            get { return price; }
            set { price = value; OnPropertyChanged("Price"); }
        }
        public string Qty
        {
            get { return qty; }
            set { qty = value; OnPropertyChanged("Qty"); }
        }
        public string Amt
        {
            get { return amt; }
            set { amt = value; OnPropertyChanged("Amt"); }
        }
        /// <summary>
        /// The spelling Hight is used for both the field and the notification name. It starts at 0,
        /// and nothing in this class sets it.
        /// </summary>
        private double hight;

        public double Hight
        {
            get { return hight; }
            set { hight = value; OnPropertyChanged("Hight"); }
        }

        #endregion
    }
}
