/*
 * Holds the view state of the item selection area: a paged list of categories, the items shown, a
 * search string and mode, an on-screen keyboard, a camera picture area and a message line, along
 * with the sizes, column count and font sizes the layout uses. Several settings come in pairs, a
 * plain one and one ending in _End, each with its own page counters, sizes and flags, and nothing
 * links the two in a pair. Each setter stores its value and calls OnPropertyChanged with the
 * property name. No property is computed from another, so layout code must set every related value
 * itself.
 */
using K.Core.Models;
using System.Collections.ObjectModel;
using System.Windows;

namespace K.CashierModule.Models
{
    public class ItemClsAndItemModel : BaseModel
    {
        private bool _hasLevelgood;

        public bool HasLevelgood
        {
            get { return _hasLevelgood; }
            set { _hasLevelgood = value; OnPropertyChanged("HasLevelgood"); }
        }

        /// <summary>
        /// QueryStr only stores the text: assigning it runs no search and does not set IsQuery, so
        /// a caller marking a query must set that flag too.
        /// </summary>
        private string _queryStr;

        public string QueryStr
        {
            get { return _queryStr; }
            set { _queryStr = value; OnPropertyChanged("QueryStr"); }
        }

        /// <summary>
        /// Starts Collapsed, so the keyboard takes no layout space until a caller makes it Visible.
        /// In WPF layout, Collapsed frees the space, whereas Hidden keeps it.
        /// </summary>
        private Visibility _keybordVisible = Visibility.Collapsed;

        public Visibility KeybordVisible
        {
            get { return _keybordVisible; }
            set { _keybordVisible = value; OnPropertyChanged("KeybordVisible"); }
        }

        /// <summary>
        /// PageSize_End and PageSize are separate counts, and nothing copies one to the other or
        /// checks them against the list lengths.
        /// </summary>
        private int _pageSize_End;

        public int PageSize_End
        {
            get { return _pageSize_End; }
            set { _pageSize_End = value; OnPropertyChanged("PageSize_End"); }
        }

        /// <summary>
        /// Starts null, unlike ListItem, so code reading categories must handle null until a
        /// collection is assigned.
        /// </summary>
        private ObservableCollection<ItemCls> _clsPageList;

        public ObservableCollection<ItemCls> ClsPageList
        {
            get { return _clsPageList; }
            set { _clsPageList = value; OnPropertyChanged("ClsPageList"); }
        }

        private int _pageSize;

        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; OnPropertyChanged("PageSize"); }
        }

        /// <summary>
        /// A plain bool with no link to ShowEndTabList or ShowEndAllCls; each must be set on its
        /// own.
        /// </summary>
        private bool _expandEndTab_IsChecked;

        public bool ExpandEndTab_IsChecked
        {
            get { return _expandEndTab_IsChecked; }
            set { _expandEndTab_IsChecked = value; OnPropertyChanged("ExpandEndTab_IsChecked"); }
        }

        /// <summary>
        /// The _End width and height are independent of AllListItemWidth and AllListItemHeight, so
        /// each pair must be assigned on its own.
        /// </summary>
        private double _allListItemWidth_End;

        public double AllListItemWidth_End
        {
            get { return _allListItemWidth_End; }
            set { _allListItemWidth_End = value; OnPropertyChanged("AllListItemWidth_End"); }
        }

        private double _allListItemHeight_End;

        public double AllListItemHeight_End
        {
            get { return _allListItemHeight_End; }
            set { _allListItemHeight_End = value; OnPropertyChanged("AllListItemHeight_End"); }
        }

        /// <summary>
        /// Starts as an empty ObservableCollection, which raises its own events for added or
        /// removed items. The setter notifies only when the whole collection is swapped.
        /// </summary>
        private ObservableCollection<Item> _listItem = new ObservableCollection<Item>();

        public ObservableCollection<Item> ListItem
        {
            get { return _listItem; }
            set { _listItem = value; OnPropertyChanged("ListItem"); }
        }

        /// <summary>
        /// Starts Collapsed, so the camera picture area takes no space until shown.
        /// </summary>
        private Visibility _showTakePic = Visibility.Collapsed;

        public Visibility ShowTakePic
        {
            get { return _showTakePic; }
            set { _showTakePic = value; OnPropertyChanged("ShowTakePic"); }
        }

        private bool _isQuery;

        public bool IsQuery
        {
            get { return _isQuery; }
            set { _isQuery = value; OnPropertyChanged("IsQuery"); }
        }

        private bool _showEndTabList;

        public bool ShowEndTabList
        {
            get { return _showEndTabList; }
            set { _showEndTabList = value; OnPropertyChanged("ShowEndTabList"); }
        }

        /// <summary>
        /// EndCurrentIndex starts at zero and is never checked against the categories, so a caller
        /// must keep it within range.
        /// </summary>
        private int _endCurrentIndex;

        public int EndCurrentIndex
        {
            get { return _endCurrentIndex; }
            set { _endCurrentIndex = value; OnPropertyChanged("EndCurrentIndex"); }
        }

        private bool _listIsItem;

        public bool ListIsItem
        {
            get { return _listIsItem; }
            set { _listIsItem = value; OnPropertyChanged("ListIsItem"); }
        }

        /// <summary>
        /// Starts Hidden rather than Collapsed, so the message line keeps its space in the layout
        /// while invisible. Setting Msg does not change this visibility.
        /// </summary>
        private Visibility _msgVisible = Visibility.Hidden;

        public Visibility MsgVisible
        {
            get { return _msgVisible; }
            set { _msgVisible = value; OnPropertyChanged("MsgVisible"); }
        }

        private string _msg;

        public string Msg
        {
            get { return _msg; }
            set { _msg = value; OnPropertyChanged("Msg"); }
        }

        /// <summary>
        /// KeyboardCurrentPage, CurrentPage and CurrentPageEx are three independent counters
        /// starting at zero, and none is clamped to TotalPage.
        /// </summary>
        private int _keyboardCurrentPage;

        public int KeyboardCurrentPage
        {
            get { return _keyboardCurrentPage; }
            set { _keyboardCurrentPage = value; OnPropertyChanged("KeyboardCurrentPage"); }
        }

        private int _currentPage;

        public int CurrentPage
        {
            get { return _currentPage; }
            set { _currentPage = value; OnPropertyChanged("CurrentPage"); }
        }

        /// <summary>
        /// ControlHeight only stores a number. Sizes such as SingleHeight or AllListItemHeight are
        /// not derived from it.
        /// </summary>
        private double _controlHeight;

        public double ControlHeight
        {
            get { return _controlHeight; }
            set { _controlHeight = value; OnPropertyChanged("ControlHeight"); }
        }

        /// <summary>
        /// SingleWidthEnd is a float while SingleWidth is a double, so assigning a double to it
        /// needs an explicit cast and may lose precision.
        /// </summary>
        private float _singleWidthEnd;

        public float SingleWidthEnd
        {
            get { return _singleWidthEnd; }
            set { _singleWidthEnd = value; OnPropertyChanged("SingleWidthEnd"); }
        }

        /// <summary>
        /// Starts Collapsed. ShowEndAllCls is a separate bool and does not follow it.
        /// </summary>
        private Visibility _showAllCls = Visibility.Collapsed;

        public Visibility ShowAllCls
        {
            get { return _showAllCls; }
            set { _showAllCls = value; OnPropertyChanged("ShowAllCls"); }
        }

        private string _itemTemplate;

        public string ItemTemplate
        {
            get { return _itemTemplate; }
            set { _itemTemplate = value; OnPropertyChanged("ItemTemplate"); }
        }

        /// <summary>
        /// The font sizes start at zero because none has an initializer, so each must be assigned
        /// before the layout relies on it.
        /// </summary>
        private int _nameFontSize;

        public int NameFontSize
        {
            get { return _nameFontSize; }
            set { _nameFontSize = value; OnPropertyChanged("NameFontSize"); }
        }

        private int _codeFontSize;

        public int CodeFontSize
        {
            get { return _codeFontSize; }
            set { _codeFontSize = value; OnPropertyChanged("CodeFontSize"); }
        }

        private int _priceFontSize;

        public int PriceFontSize
        {
            get { return _priceFontSize; }
            set { _priceFontSize = value; OnPropertyChanged("PriceFontSize"); }
        }

        private int _priceDecFontSize;

        public int PriceDecFontSize
        {
            get { return _priceDecFontSize; }
            set { _priceDecFontSize = value; OnPropertyChanged("PriceDecFontSize"); }
        }

        private double _allListItemWidth;

        public double AllListItemWidth
        {
            get { return _allListItemWidth; }
            set { _allListItemWidth = value; OnPropertyChanged("AllListItemWidth"); }
        }

        private double _allListItemHeight;

        public double AllListItemHeight
        {
            get { return _allListItemHeight; }
            set { _allListItemHeight = value; OnPropertyChanged("AllListItemHeight"); }
        }

        /// <summary>
        /// CurMode is a free string, and nothing here limits its values.
        /// </summary>
        private string _curMode;

        public string CurMode
        {
            get { return _curMode; }
            set { _curMode = value; OnPropertyChanged("CurMode"); }
        }

        private int _totalPage;

        public int TotalPage
        {
            get { return _totalPage; }
            set { _totalPage = value; OnPropertyChanged("TotalPage"); }
        }

        /// <summary>
        /// KeyBoardPageEx takes no layout space until shown, whereas PageVisbile starts Hidden and
        /// keeps its space while invisible.
        /// </summary>
        private Visibility _keyBoardPageEx = Visibility.Collapsed;

        public Visibility KeyBoardPageEx
        {
            get { return _keyBoardPageEx; }
            set { _keyBoardPageEx = value; OnPropertyChanged("KeyBoardPageEx"); }
        }

        private Visibility _pageVisbile = Visibility.Hidden;

        public Visibility PageVisbile
        {
            get { return _pageVisbile; }
            set { _pageVisbile = value; OnPropertyChanged("PageVisbile"); }
        }

        private string _keybordImg;

        public string KeybordImg
        {
            get { return _keybordImg; }
            set { _keybordImg = value; OnPropertyChanged("KeybordImg"); }
        }

        private double _keybordWidth;

        public double KeybordWidth
        {
            get { return _keybordWidth; }
            set { _keybordWidth = value; OnPropertyChanged("KeybordWidth"); }
        }

        /// <summary>
        /// AllListItemColums starts at zero and is stored as given; it is not derived from
        /// AllListItemWidth and SingleWidth.
        /// </summary>
        private int _allListItemColums;

        public int AllListItemColums
        {
            get { return _allListItemColums; }
            set { _allListItemColums = value; OnPropertyChanged("AllListItemColums"); }
        }

        /// <summary>
        /// DpiOffset only stores the value, and no size property here applies it, so callers
        /// scaling sizes must use it themselves.
        /// </summary>
        private double _dpiOffset;

        public double DpiOffset
        {
            get { return _dpiOffset; }
            set { _dpiOffset = value; OnPropertyChanged("DpiOffset"); }
        }

        private double _singleWidth;

        public double SingleWidth
        {
            get { return _singleWidth; }
            set { _singleWidth = value; OnPropertyChanged("SingleWidth"); }
        }

        private double _singleHeight;

        public double SingleHeight
        {
            get { return _singleHeight; }
            set { _singleHeight = value; OnPropertyChanged("SingleHeight"); }
        }

        private int _currentPageEx;

        public int CurrentPageEx
        {
            get { return _currentPageEx; }
            set { _currentPageEx = value; OnPropertyChanged("CurrentPageEx"); }
        }

        private string _querySelectForBush;

        public string QuerySelectForBush
        {
            get { return _querySelectForBush; }
            set { _querySelectForBush = value; OnPropertyChanged("QuerySelectForBush"); }
        }

        /// <summary>
        /// The _End page counters start at zero and are not clamped to each other.
        /// </summary>
        private int _currentPage_End;

        public int CurrentPage_End
        {
            get { return _currentPage_End; }
            set { _currentPage_End = value; OnPropertyChanged("CurrentPage_End"); }
        }

        private int _totalPage_End;

        public int TotalPage_End
        {
            get { return _totalPage_End; }
            set { _totalPage_End = value; OnPropertyChanged("TotalPage_End"); }
        }

        private bool _showEndAllCls;

        public bool ShowEndAllCls
        {
            get { return _showEndAllCls; }
            set { _showEndAllCls = value; OnPropertyChanged("ShowEndAllCls"); }
        }

        /// <summary>
        /// AmtFontSize and AmtDecFontSize are separate from PriceFontSize and PriceDecFontSize, and
        /// they also start at zero.
        /// </summary>
        private int _amtFontSize;

        public int AmtFontSize
        {
            get { return _amtFontSize; }
            set { _amtFontSize = value; OnPropertyChanged("AmtFontSize"); }
        }

        private int _amtDecFontSize;

        public int AmtDecFontSize
        {
            get { return _amtDecFontSize; }
            set { _amtDecFontSize = value; OnPropertyChanged("AmtDecFontSize"); }
        }

        /// <summary>
        /// The image size is independent of SingleWidth and SingleHeight, and nothing keeps the
        /// picture inside the tile.
        /// </summary>
        private double _singleImageWidth;

        public double SingleImageWidth
        {
            get { return _singleImageWidth; }
            set { _singleImageWidth = value; OnPropertyChanged("SingleImageWidth"); }
        }

        private double _singleImageHeight;

        public double SingleImageHeight
        {
            get { return _singleImageHeight; }
            set { _singleImageHeight = value; OnPropertyChanged("SingleImageHeight"); }
        }

        /// <summary>
        /// CameraMessage is separate from Msg, and setting it does not change MsgVisible.
        /// </summary>
        private string _cameraMessage;

        public string CameraMessage
        {
            get { return _cameraMessage; }
            set { _cameraMessage = value; OnPropertyChanged("CameraMessage"); }
        }

        /// <summary>
        /// Null until assigned, and nothing requires it to be in ListItem.
        /// </summary>
        private Item _takePicitem;

        public Item TakePicitem
        {
            get { return _takePicitem; }
            set { _takePicitem = value; OnPropertyChanged("TakePicitem"); }
        }

        /// <summary>
        /// Another float width, like SingleWidthEnd, while EndTabItemWidth and the picture sizes
        /// are doubles.
        /// </summary>
        private float _singleClsWidth;

        public float SingleClsWidth
        {
            get { return _singleClsWidth; }
            set { _singleClsWidth = value; OnPropertyChanged("SingleClsWidth"); }
        }

        private double _endTabItemWidth;

        public double EndTabItemWidth
        {
            get { return _endTabItemWidth; }
            set { _endTabItemWidth = value; OnPropertyChanged("EndTabItemWidth"); }
        }

        /// <summary>
        /// TakePicWidth and TakePicHeight start at zero and are not tied to ShowTakePic, so showing
        /// the area without setting them leaves both at zero.
        /// </summary>
        private double _takePicWidth;

        public double TakePicWidth
        {
            get { return _takePicWidth; }
            set { _takePicWidth = value; OnPropertyChanged("TakePicWidth"); }
        }

        private double _takePicHeight;

        public double TakePicHeight
        {
            get { return _takePicHeight; }
            set { _takePicHeight = value; OnPropertyChanged("TakePicHeight"); }
        }
    }
}
