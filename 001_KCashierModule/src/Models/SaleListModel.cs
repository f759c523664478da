/*
 * Carries the bindable state of the sales list screen: the current SaleItem lines, paging, totals
 * and their captions, previous-order texts and brushes, the pay-success image, shortcut keys and
 * layout sizes. Each setter raises OnPropertyChanged with its property's name, and the two
 * collections start non-null so lines and keys can be added at once. Amounts and quantities are
 * strings and the totals are not summed from SaleItemList here, so whoever changes the lines also
 * sets SumAmt, TotalAmt and TotalQty.
 */
using K.Core.Models;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace K.CashierModule.Models
{
    public class SaleListModel : BaseModel
    {
        /// <summary>
        /// An int here, while SaleListCtrlModel.RowWidth is a double; the two are separate values.
        /// </summary>
        private int _rowWidth;

        public int RowWidth
        {
            get { return _rowWidth; }
            set { _rowWidth = value; OnPropertyChanged("RowWidth"); }
        }

        private bool _showRow;

        public bool ShowRow
        {
            get { return _showRow; }
            set { _showRow = value; OnPropertyChanged("ShowRow"); }
        }

        /// <summary>
        /// A flag only; this type enforces nothing from it.
        /// </summary>
        private bool _isMastInputSaleman;

        public bool IsMastInputSaleman
        {
            get { return _isMastInputSaleman; }
            set { _isMastInputSaleman = value; OnPropertyChanged("IsMastInputSaleman"); }
        }

        /// <summary>
        /// Created empty, so lines can be added without assigning a collection first; adding or
        /// removing lines raises the collection's own events, which do not raise a change for
        /// SumAmt, TotalAmt or TotalQty.
        /// </summary>
        private ObservableCollection<SaleItem> _saleItemList = new ObservableCollection<SaleItem>();

        public ObservableCollection<SaleItem> SaleItemList
        {
            get { return _saleItemList; }
            set { _saleItemList = value; OnPropertyChanged("SaleItemList"); }
        }

        private bool _isOrderCanEdit;

        public bool IsOrderCanEdit
        {
            get { return _isOrderCanEdit; }
            set { _isOrderCanEdit = value; OnPropertyChanged("IsOrderCanEdit"); }
        }

        /// <summary>
        /// CurrentPage and TotalPage are ints defaulting to 0, and nothing here keeps CurrentPage
        /// within TotalPage.
        /// </summary>
        private int _currentPage;

        public int CurrentPage
        {
            get { return _currentPage; }
            set { _currentPage = value; OnPropertyChanged("CurrentPage"); }
        }

        private int _totalPage;

        public int TotalPage
        {
            get { return _totalPage; }
            set { _totalPage = value; OnPropertyChanged("TotalPage"); }
        }

        /// <summary>
        /// The previous-order values are separate from SumAmt and TotalAmt, so changing the current
        /// totals leaves them as they were.
        /// </summary>
        private string _previous_Currency;

        public string Previous_Currency
        {
            get { return _previous_Currency; }
            set { _previous_Currency = value; OnPropertyChanged("Previous_Currency"); }
        }

        private string _previousAmt;

        public string PreviousAmt
        {
            get { return _previousAmt; }
            set { _previousAmt = value; OnPropertyChanged("PreviousAmt"); }
        }

        private string _sumAmt;

        public string SumAmt
        {
            get { return _sumAmt; }
            set { _sumAmt = value; OnPropertyChanged("SumAmt"); }
        }

        private string _totalAmt;

        public string TotalAmt
        {
            get { return _totalAmt; }
            set { _totalAmt = value; OnPropertyChanged("TotalAmt"); }
        }

        private string _totalQty;

        public string TotalQty
        {
            get { return _totalQty; }
            set { _totalQty = value; OnPropertyChanged("TotalQty"); }
        }

        /// <summary>
        /// ShowPreviousInfo and ShowPaySuccessImg are independent bools; nothing here stops both
        /// being true at once.
        /// </summary>
        private bool _showPreviousInfo;

        public bool ShowPreviousInfo
        {
            get { return _showPreviousInfo; }
            set { _showPreviousInfo = value; OnPropertyChanged("ShowPreviousInfo"); }
        }

        private bool _showPaySuccessImg;

        public bool ShowPaySuccessImg
        {
            get { return _showPaySuccessImg; }
            set { _showPaySuccessImg = value; OnPropertyChanged("ShowPaySuccessImg"); }
        }

        /// <summary>
        /// Captions are kept apart from the amounts, so changing an amount leaves its caption
        /// untouched.
        /// </summary>
        private string _totalAmtDesc;

        public string TotalAmtDesc
        {
            get { return _totalAmtDesc; }
            set { _totalAmtDesc = value; OnPropertyChanged("TotalAmtDesc"); }
        }

        private string _sumAmtDesc;

        public string SumAmtDesc
        {
            get { return _sumAmtDesc; }
            set { _sumAmtDesc = value; OnPropertyChanged("SumAmtDesc"); }
        }

        private string _paySuccuessInfoTitle;

        public string PaySuccuessInfoTitle
        {
            get { return _paySuccuessInfoTitle; }
            set { _paySuccuessInfoTitle = value; OnPropertyChanged("PaySuccuessInfoTitle"); }
        }

        private string _title;

        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }

        private string _subTitle;

        public string SubTitle
        {
            get { return _subTitle; }
            set { _subTitle = value; OnPropertyChanged("SubTitle"); }
        }

        /// <summary>
        /// Brush fields start null, so a bound view gets no brush until one is assigned.
        /// </summary>
        private Brush _previousInfoBrush;

        public Brush PreviousInfoBrush
        {
            get { return _previousInfoBrush; }
            set { _previousInfoBrush = value; OnPropertyChanged("PreviousInfoBrush"); }
        }

        private Brush _previousTitleBrush;

        public Brush PreviousTitleBrush
        {
            get { return _previousTitleBrush; }
            set { _previousTitleBrush = value; OnPropertyChanged("PreviousTitleBrush"); }
        }

        private Brush _previousInfoTbBrush;

        public Brush PreviousInfoTbBrush
        {
            get { return _previousInfoTbBrush; }
            set { _previousInfoTbBrush = value; OnPropertyChanged("PreviousInfoTbBrush"); }
        }

        private Brush _previousInfoRectBorderBrush;

        public Brush PreviousInfoRectBorderBrush
        {
            get { return _previousInfoRectBorderBrush; }
            set { _previousInfoRectBorderBrush = value; OnPropertyChanged("PreviousInfoRectBorderBrush"); }
        }

        private string _paySuccuessImageSrc;

        public string PaySuccuessImageSrc
        {
            get { return _paySuccuessImageSrc; }
            set { _paySuccuessImageSrc = value; OnPropertyChanged("PaySuccuessImageSrc"); }
        }

        private Brush _previousAmtMode;

        public Brush PreviousAmtMode
        {
            get { return _previousAmtMode; }
            set { _previousAmtMode = value; OnPropertyChanged("PreviousAmtMode"); }
        }

        private string _tradeDate;

        public string TradeDate
        {
            get { return _tradeDate; }
            set { _tradeDate = value; OnPropertyChanged("TradeDate"); }
        }

        /// <summary>
        /// A string, not a Visibility or bool, so whatever reads it must interpret the text.
        /// </summary>
        private string _visbile;

        public string Visbile
        {
            get { return _visbile; }
            set { _visbile = value; OnPropertyChanged("Visbile"); }
        }

        /// <summary>
        /// Starts empty like SaleItemList, so keys can be added without assigning a collection
        /// first.
        /// </summary>
        private ObservableCollection<ShortKeyInfo> _shortKeyList = new ObservableCollection<ShortKeyInfo>();

        public ObservableCollection<ShortKeyInfo> ShortKeyList
        {
            get { return _shortKeyList; }
            set { _shortKeyList = value; OnPropertyChanged("ShortKeyList"); }
        }

        /// <summary>
        /// A double here, unlike ItemClsModel.PageSize, which is an int; no page count is computed
        /// from it in this type.
        /// </summary>
        private double _pageSize;

        public double PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; OnPropertyChanged("PageSize"); }
        }

        /// <summary>
        /// Defaults to 0 until set.
        /// </summary>
        private double _height;

        public double Height
        {
            get { return _height; }
            set { _height = value; OnPropertyChanged("Height"); }
        }

        private double _nameAndCodeActWidth;

        public double NameAndCodeActWidth
        {
            get { return _nameAndCodeActWidth; }
            set { _nameAndCodeActWidth = value; OnPropertyChanged("NameAndCodeActWidth"); }
        }

        /// <summary>
        /// Initialised from SystemFonts.MessageFontFamily.Source, so the list starts with the
        /// system message font's family name until another name is assigned.
        /// </summary>
        private string _saleListFontFamilyString = System.Windows.SystemFonts.MessageFontFamily.Source;

        public string SaleListFontFamilyString
        {
            get { return _saleListFontFamilyString; }
            set { _saleListFontFamilyString = value; OnPropertyChanged("SaleListFontFamilyString"); }
        }

        /// <summary>
        /// Null until assigned, like the other brushes.
        /// </summary>
        private System.Windows.Media.Brush _nameAndCodeForBrush;

        public System.Windows.Media.Brush NameAndCodeForBrush
        {
            get { return _nameAndCodeForBrush; }
            set { _nameAndCodeForBrush = value; OnPropertyChanged("NameAndCodeForBrush"); }
        }

        /// <summary>
        /// A free string; no set of allowed values is checked here.
        /// </summary>
        private string _sceneType;

        public string SceneType
        {
            get { return _sceneType; }
            set { _sceneType = value; OnPropertyChanged("SceneType"); }
        }
    }
}
