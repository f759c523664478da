/*
 * Holds a quantity dialog's state for one SaleItem: the previous and current numbers as strings, a
 * decimal-control flag, a regular-expression string, a tip, an inventory-zero flag and a loading
 * visibility. The model applies neither NumRegexStr nor IsControlDecimal to Number itself; other
 * code has to use those values.
 */
using K.CashierModule.Models;
using K.Core.Models;
using System.Windows;

namespace K.CashierModule.Models.CommonDialog.ModifySaleItem
{
    public class ModifySaleNumberModel : BaseModel
    {
        /// <summary>
        /// PreNumber is kept apart from Number, so the earlier value stays available after Number
        /// is edited.
        /// </summary>
        private string _preNumber;

        public string PreNumber
        {
            get { return _preNumber; }
            set { _preNumber = value; OnPropertyChanged("PreNumber"); }
        }

        private SaleItem _item;

        public SaleItem Item
        {
            get { return _item; }
            set { _item = value; OnPropertyChanged("Item"); }
        }

        private string _number;

        public string Number
        {
            get { return _number; }
            set { _number = value; OnPropertyChanged("Number"); }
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

        private string _tipTxt;

        public string TipTxt
        {
            get { return _tipTxt; }
            set { _tipTxt = value; OnPropertyChanged("TipTxt"); }
        }

        private bool _isShowInvenotyZero;

        public bool IsShowInvenotyZero
        {
            get { return _isShowInvenotyZero; }
            set { _isShowInvenotyZero = value; OnPropertyChanged("IsShowInvenotyZero"); }
        }

        /// <summary>
        /// Starts Collapsed, so nothing bound to it shows until it is set to Visible; the other
        /// fields start at null or false.
        /// </summary>
        private Visibility _showLoadingVis = Visibility.Collapsed;

        public Visibility ShowLoadingVis
        {
            get { return _showLoadingVis; }
            set { _showLoadingVis = value; OnPropertyChanged("ShowLoadingVis"); }
        }
    }
}
