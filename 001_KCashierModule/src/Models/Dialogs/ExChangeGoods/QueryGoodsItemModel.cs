/*
 * Bindable state for a goods query view built on CashGoodsItemInfo entries: a title, a current
 * item and index, a paged goods list with up and down button flags, a search text, a message and
 * keyboard visibility. Items and ListItems are two separate collections, both created empty so
 * readers never start from null. The class only stores values and calls OnPropertyChanged; the
 * page counters, the button flags and which entries sit in ListItems are all set by the caller and
 * are not tied to each other here.
 */
using K.Core.Models;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace K.CashierModule.Models.Dialogs.ExChangeGoods
{
    public class QueryGoodsItemModel : BaseModel
    {
        private string _title;

        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }

        private bool _showGoodsInfo;

        public bool ShowGoodsInfo
        {
            get { return _showGoodsInfo; }
            set { _showGoodsInfo = value; OnPropertyChanged("ShowGoodsInfo"); }
        }

        /// <summary>
        /// WPF Orientation from System.Windows.Controls; until set it is Horizontal, the enum's
        /// zero value.
        /// </summary>
        private Orientation _goodsListOrientation;

        public Orientation GoodsListOrientation
        {
            get { return _goodsListOrientation; }
            set { _goodsListOrientation = value; OnPropertyChanged("GoodsListOrientation"); }
        }

        /// <summary>
        /// Created empty up front; assigning through the setter swaps in a different collection, so
        /// a reference kept to the old one no longer reflects Items.
        /// </summary>
        private ObservableCollection<CashGoodsItemInfo> _items = new ObservableCollection<CashGoodsItemInfo>();

        public ObservableCollection<CashGoodsItemInfo> Items
        {
            get { return _items; }
            set { _items = value; OnPropertyChanged("Items"); }
        }

        /// <summary>
        /// Not checked against Items.Count, so code reading Items[CurrentIndex] must make sure the
        /// index is in range first.
        /// </summary>
        private int _currentIndex;

        public int CurrentIndex
        {
            get { return _currentIndex; }
            set { _currentIndex = value; OnPropertyChanged("CurrentIndex"); }
        }

        private CashGoodsItemInfo _item;

        public CashGoodsItemInfo Item
        {
            get { return _item; }
            set { _item = value; OnPropertyChanged("Item"); }
        }

        /// <summary>
        /// Starts at 0, as do PageGoodsListSize and TotalGoodsListPage; a page size of 0 must be
        /// replaced before anything divides by it.
        /// </summary>
        private int _currentGoodsListPage;

        public int CurrentGoodsListPage
        {
            get { return _currentGoodsListPage; }
            set { _currentGoodsListPage = value; OnPropertyChanged("CurrentGoodsListPage"); }
        }

        private int _pageGoodsListSize;

        public int PageGoodsListSize
        {
            get { return _pageGoodsListSize; }
            set { _pageGoodsListSize = value; OnPropertyChanged("PageGoodsListSize"); }
        }

        private int _totalGoodsListPage;

        public int TotalGoodsListPage
        {
            get { return _totalGoodsListPage; }
            set { _totalGoodsListPage = value; OnPropertyChanged("TotalGoodsListPage"); }
        }

        private string _txt;

        public string Txt
        {
            get { return _txt; }
            set { _txt = value; OnPropertyChanged("Txt"); }
        }

        private ObservableCollection<CashGoodsItemInfo> _listItems = new ObservableCollection<CashGoodsItemInfo>();

        public ObservableCollection<CashGoodsItemInfo> ListItems
        {
            get { return _listItems; }
            set { _listItems = value; OnPropertyChanged("ListItems"); }
        }

        private bool _isShowGoodsListPage;

        public bool IsShowGoodsListPage
        {
            get { return _isShowGoodsListPage; }
            set { _isShowGoodsListPage = value; OnPropertyChanged("IsShowGoodsListPage"); }
        }

        private string _msg;

        public string Msg
        {
            get { return _msg; }
            set { _msg = value; OnPropertyChanged("Msg"); }
        }

        /// <summary>
        /// Not derived from CurrentGoodsListPage and TotalGoodsListPage, and the same holds for
        /// IsDownBtnEnabled; whatever turns pages must update both flags each time those counters
        /// change.
        /// </summary>
        private bool _isUpBtnEnabled;

        public bool IsUpBtnEnabled
        {
            get { return _isUpBtnEnabled; }
            set { _isUpBtnEnabled = value; OnPropertyChanged("IsUpBtnEnabled"); }
        }

        private bool _isDownBtnEnabled;

        public bool IsDownBtnEnabled
        {
            get { return _isDownBtnEnabled; }
            set { _isDownBtnEnabled = value; OnPropertyChanged("IsDownBtnEnabled"); }
        }

        private bool _showKeyboard;

        public bool ShowKeyboard
        {
            get { return _showKeyboard; }
            set { _showKeyboard = value; OnPropertyChanged("ShowKeyboard"); }
        }
    }
}
