/*
 * Bindable state for a dialog that changes one SaleItem: the item and its row, an optional
 * ExchangeInfoModel, font sizes and brush strings for layout, and flags that steer the dialog.
 * Every setter stores the value and calls OnPropertyChanged with the property name, and none
 * reacts to another, so changing Item leaves Row, IsAmt and the font sizes as they were. Font
 * sizes are doubles, RowWidth is an int and the brushes are strings, so the view converts them.
 * IsBindSala, IsAmt, IsMastInputSaleman, IsInventoryModify, IsDisableBtn and the OpenType text are
 * only stored here; what they switch is decided by the code that reads them.
 */
using K.CashierModule.Models;
using K.Core.Models;
using K.Model.Responses;

namespace K.CashierModule.Models.Dialogs
{
    public class ModifySaleItemModel : BaseModel
    {
        private double _nameFontSize;

        public double NameFontSize
        {
            get { return _nameFontSize; }
            set { _nameFontSize = value; OnPropertyChanged("NameFontSize"); }
        }

        private double _numIntegerFontSize;

        public double NumIntegerFontSize
        {
            get { return _numIntegerFontSize; }
            set { _numIntegerFontSize = value; OnPropertyChanged("NumIntegerFontSize"); }
        }

        private double _numDecimalFontSize;

        public double NumDecimalFontSize
        {
            get { return _numDecimalFontSize; }
            set { _numDecimalFontSize = value; OnPropertyChanged("NumDecimalFontSize"); }
        }

        private double _orgPriceFontSize;

        public double OrgPriceFontSize
        {
            get { return _orgPriceFontSize; }
            set { _orgPriceFontSize = value; OnPropertyChanged("OrgPriceFontSize"); }
        }

        private SaleItem _item;

        public SaleItem Item
        {
            get { return _item; }
            set { _item = value; OnPropertyChanged("Item"); }
        }

        private bool _isBindSala;

        public bool IsBindSala
        {
            get { return _isBindSala; }
            set { _isBindSala = value; OnPropertyChanged("IsBindSala"); }
        }

        /// <summary>
        /// Starts null and stays so until assigned, so readers must check it before use.
        /// </summary>
        private ExchangeInfoModel _exchangeInfo;

        public ExchangeInfoModel ExchangeInfo
        {
            get { return _exchangeInfo; }
            set { _exchangeInfo = value; OnPropertyChanged("ExchangeInfo"); }
        }

        private bool _isAmt;

        public bool IsAmt
        {
            get { return _isAmt; }
            set { _isAmt = value; OnPropertyChanged("IsAmt"); }
        }

        /// <summary>
        /// Defaults to 0 and is checked against no list, so it must be set together with Item.
        /// </summary>
        private int _row;

        public int Row
        {
            get { return _row; }
            set { _row = value; OnPropertyChanged("Row"); }
        }

        private string _openType;

        public string OpenType
        {
            get { return _openType; }
            set { _openType = value; OnPropertyChanged("OpenType"); }
        }

        private bool _isMastInputSaleman;

        public bool IsMastInputSaleman
        {
            get { return _isMastInputSaleman; }
            set { _isMastInputSaleman = value; OnPropertyChanged("IsMastInputSaleman"); }
        }

        private bool _isInventoryModify;

        public bool IsInventoryModify
        {
            get { return _isInventoryModify; }
            set { _isInventoryModify = value; OnPropertyChanged("IsInventoryModify"); }
        }

        private bool _isDisableBtn;

        public bool IsDisableBtn
        {
            get { return _isDisableBtn; }
            set { _isDisableBtn = value; OnPropertyChanged("IsDisableBtn"); }
        }

        /// <summary>
        /// A brush held as a string, like TabItemTextForBrush; the view must turn it into a brush,
        /// so a malformed value fails there rather than here.
        /// </summary>
        private string _tabItemBackBrush;

        public string TabItemBackBrush
        {
            get { return _tabItemBackBrush; }
            set { _tabItemBackBrush = value; OnPropertyChanged("TabItemBackBrush"); }
        }

        private string _tabItemTextForBrush;

        public string TabItemTextForBrush
        {
            get { return _tabItemTextForBrush; }
            set { _tabItemTextForBrush = value; OnPropertyChanged("TabItemTextForBrush"); }
        }

        private int _rowWidth;

        public int RowWidth
        {
            get { return _rowWidth; }
            set { _rowWidth = value; OnPropertyChanged("RowWidth"); }
        }
    }
}
