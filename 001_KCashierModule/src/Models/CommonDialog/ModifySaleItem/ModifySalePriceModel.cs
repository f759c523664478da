/*
 * Holds a price dialog's state for one SaleItem: the original price and amount as strings, a flag
 * for showing the price, and two error flags. IsError and IsError_Amt are separate, so a price
 * error and an amount error can be raised and cleared independently.
 */
using K.CashierModule.Models;
using K.Core.Models;

namespace K.CashierModule.Models.CommonDialog.ModifySaleItem
{
    public class ModifySalePriceModel : BaseModel
    {
        private bool _showPrice;

        public bool ShowPrice
        {
            get { return _showPrice; }
            set { _showPrice = value; OnPropertyChanged("ShowPrice"); }
        }

        private SaleItem _item;

        public SaleItem Item
        {
            get { return _item; }
            set { _item = value; OnPropertyChanged("Item"); }
        }

        private bool _isError;

        public bool IsError
        {
            get { return _isError; }
            set { _isError = value; OnPropertyChanged("IsError"); }
        }

        private string _oriPrice;

        public string OriPrice
        {
            get { return _oriPrice; }
            set { _oriPrice = value; OnPropertyChanged("OriPrice"); }
        }

        private string _oriAmt;

        public string OriAmt
        {
            get { return _oriAmt; }
            set { _oriAmt = value; OnPropertyChanged("OriAmt"); }
        }

        /// <summary>
        /// The underscore is part of both the property name and its OnPropertyChanged literal.
        /// </summary>
        private bool _isError_Amt;

        public bool IsError_Amt
        {
            get { return _isError_Amt; }
            set { _isError_Amt = value; OnPropertyChanged("IsError_Amt"); }
        }
    }
}
