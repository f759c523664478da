/*
 * Holds the state of an item-query dialog as bindable properties. This includes the QueryItem rows
 * in Items, the selected row and its index, paging numbers, and flags that switch parts of the
 * view such as the loading, keyboard, no-goods and goods-info panels. Every property except
 * QueryFlag stores its value in a backing field and passes its own name to OnPropertyChanged from
 * BaseModel. No property updates another, so the code that sets CurrentIndex, CurrentItem, Items,
 * ItemsCount and the page numbers must keep them consistent.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs
{
    public class QueryItemModel : BaseModel
    {
        /// <summary>
        /// QueryFlag is an auto-property with no notice, so bindings do not learn when it changes.
        /// </summary>
        public bool QueryFlag { get; set; }

        private bool _showLoading=false;
        public bool ShowLoading
        {
            get { return _showLoading; }
            set { _showLoading = value; OnPropertyChanged("ShowLoading"); }
        }
        /// <summary>
        /// BtnCloseWidth starts at 249, and BtnCloseMargin starts with a left offset of the same
        /// 249. The two are separate fields, so changing one leaves the other as it was.
        /// </summary>
        private double _btnCloseWidth = 249;
        public double BtnCloseWidth
        {
            get { return _btnCloseWidth; }
            set { _btnCloseWidth = value; OnPropertyChanged("BtnCloseWidth"); }
        }


        private System.Windows.Thickness _btnCloseMargin = new System.Windows.Thickness(249, 0, 0, 0);
        public System.Windows.Thickness BtnCloseMargin
        {
            get { return _btnCloseMargin; }
            set { _btnCloseMargin = value; OnPropertyChanged("BtnCloseMargin"); }
        }
        /// <summary>
        /// Among the flags from ShowLoading to ShowGoodsInfo, only ShowKeyboard starts true. A new
        /// model therefore shows the keyboard while the loading, no-goods and goods-info flags are
        /// off.
        /// </summary>
        private bool _showKeyboard = true;
        public bool ShowKeyboard
        {
            get { return _showKeyboard; }
            set { _showKeyboard = value; OnPropertyChanged("ShowKeyboard"); }
        }
        private bool _showNoGoods = false;
        public bool ShowNoGoods
        {
            get { return _showNoGoods; }
            set { _showNoGoods = value; OnPropertyChanged("ShowNoGoods"); }
        }

        private bool _showOneGoodsInfo = false;
        public bool ShowOneGoodsInfo
        {
            get { return _showOneGoodsInfo; }
            set { _showOneGoodsInfo = value; OnPropertyChanged("ShowOneGoodsInfo"); }
        }

        private bool _showGoodsInfo;
        public bool ShowGoodsInfo
        {
            get { return _showGoodsInfo; }
            set { _showGoodsInfo = value; OnPropertyChanged("ShowGoodsInfo"); }
        }

        /// <summary>
        /// ItemsCount is its own int and is not read from Items.Count. It changes only when
        /// assigned, so adding rows to Items leaves it at its old value.
        /// </summary>
        private int _itemsCount = 0;
        public int ItemsCount
        {
            get { return _itemsCount; }
            set
            {
                _itemsCount = value;
                OnPropertyChanged("ItemsCount");
            }
        }
        private double _goodsItemHeight;
        public double GoodsItemHeight
        {
            get { return _goodsItemHeight; }
            set { _goodsItemHeight = value; OnPropertyChanged("GoodsItemHeight"); }
        }

        /// <summary>
        /// CurrentIndex starts at -1, which lies outside any collection's index range, while
        /// CurrentItem starts null. Setting either one does not update the other.
        /// </summary>
        private int _currentIndex = -1;
        public int CurrentIndex
        {
            get
            {
                return _currentIndex;
            }
            set
            {
                _currentIndex = value;
                OnPropertyChanged("CurrentIndex");
            }
        }
        private QueryItem _currentItem;

        public QueryItem CurrentItem
        {
            get
            {
                return _currentItem;
            }
            set
            {
                _currentItem = value;
                OnPropertyChanged("CurrentItem");
            }
        }

        /// <summary>
        /// The constructor assigns a new empty collection, so Items is non-null after construction.
        /// Replacing the collection raises an "Items" notice. Adding or removing rows in the
        /// current collection is reported by ObservableCollection itself, not by this setter.
        /// </summary>
        private ObservableCollection<QueryItem> items;

        public ObservableCollection<QueryItem> Items
        {
            get { return items; }
            set
            {
                items = value;
                OnPropertyChanged("Items");
            }
        }


        private bool _showViewStock=true;
        public bool ShowViewStock
        {
            get
            {
                return _showViewStock;
            }
            set
            {
                _showViewStock = value;
                OnPropertyChanged("ShowViewStock");
            }
        }
        private string barCode;
        public string BarCode
        {
            get { return barCode; }
            set { barCode = value; OnPropertyChanged("BarCode"); }
        }
        /// <summary>
        /// BuyText and Msg take their first text from K.Controls.Properties.Lang when the field
        /// initializers run. The string is stored at that moment, so an existing instance keeps it
        /// unless the property is set again.
        /// </summary>
        private string buyText = K.Controls.Properties.Lang.bt_buy;
        public string BuyText
        {
            get { return buyText; }
            set { buyText = value; OnPropertyChanged("BuyText"); }
        }
        private bool isInventoryMode;

        public bool IsInventoryMode
        {
            get { return isInventoryMode; }
            set
            {
                isInventoryMode = value;
                OnPropertyChanged("IsInventoryMode");
            }
        }

        /// <summary>
        /// Paging starts at PageSize 8, CurrentPage 1 and TotalPage 1. Nothing here derives
        /// TotalPage from the row count: for example, 20 rows at 8 per page span 3 pages, and the
        /// caller must assign that 3 itself.
        /// </summary>
        private int pageSize=8;

        public int PageSize
        {
            get { return pageSize; }
            set
            {
                pageSize = value;
                OnPropertyChanged("PageSize");
            }
        }

        private int currentPage=1;

        public int CurrentPage
        {
            get { return currentPage; }
            set { currentPage = value; OnPropertyChanged("CurrentPage"); }
        }

        private int totalPage=1;

        public int TotalPage
        {
            get { return totalPage; }
            set { totalPage = value; OnPropertyChanged("TotalPage"); }
        }

        private string msg = K.Controls.Properties.Lang.tip_no_data_available;
        public string Msg
        {
            get { return msg; }
            set { msg = value; OnPropertyChanged("Msg"); }
        }

        public QueryItemModel()
        {
            Items = new ObservableCollection<QueryItem>();
        }
    }
}
