/*
 * Backs an editor for the quantity of one SaleItem: it keeps the entered Number, the earlier
 * PreNumber, the unit, the row and flags that steer input checking and display. NumRegexStr holds
 * a pattern string and IsControlDecimal a flag, but this type applies neither itself; their use
 * lies with the code that reads them. ShowLoadingVis starts Collapsed, so no loading indicator
 * shows until code sets it.
 */
using K.Core.Models;
using System.Windows;

namespace K.CashierModule.Models
{
    public class ModifySaleItemAddNumberModel : BaseModel
    {
        /// <summary>
        /// Kept as a string, so the typed text is held unparsed and converting it to a number is
        /// left to the caller.
        /// </summary>
        private string _number;

        public string Number
        {
            get { return _number; }
            set { _number = value; OnPropertyChanged("Number"); }
        }

        private string _unit;

        public string Unit
        {
            get { return _unit; }
            set { _unit = value; OnPropertyChanged("Unit"); }
        }

        /// <summary>
        /// Reference to the sale line being edited; null until assigned.
        /// </summary>
        private SaleItem _item;

        public SaleItem Item
        {
            get { return _item; }
            set { _item = value; OnPropertyChanged("Item"); }
        }

        private bool _isControlDecimal;

        public bool IsControlDecimal
        {
            get { return _isControlDecimal; }
            set { _isControlDecimal = value; OnPropertyChanged("IsControlDecimal"); }
        }

        private string _numRegexStr;

        public string NumRegexStr
        {
            get { return _numRegexStr; }
            set { _numRegexStr = value; OnPropertyChanged("NumRegexStr"); }
        }

        private bool _isShowInvenotyZero;

        public bool IsShowInvenotyZero
        {
            get { return _isShowInvenotyZero; }
            set { _isShowInvenotyZero = value; OnPropertyChanged("IsShowInvenotyZero"); }
        }

        private Visibility _showLoadingVis = Visibility.Collapsed;

        public Visibility ShowLoadingVis
        {
            get { return _showLoadingVis; }
            set { _showLoadingVis = value; OnPropertyChanged("ShowLoadingVis"); }
        }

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

        /// <summary>
        /// Separate from Number, so both the earlier and the newly entered value can be held at
        /// once.
        /// </summary>
        private string _preNumber;

        public string PreNumber
        {
            get { return _preNumber; }
            set { _preNumber = value; OnPropertyChanged("PreNumber"); }
        }

        private bool _isError;

        public bool IsError
        {
            get { return _isError; }
            set { _isError = value; OnPropertyChanged("IsError"); }
        }

        private bool _isWeight;

        public bool IsWeight
        {
            get { return _isWeight; }
            set { _isWeight = value; OnPropertyChanged("IsWeight"); }
        }
    }
}
