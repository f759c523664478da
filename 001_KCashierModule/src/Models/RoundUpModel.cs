/*
 * Holds the values a round-up prompt shows: whether it is shown, the item code and name, whether a
 * price is present, the price, a message, and the quantity and amount. Price, Qty and Amt are
 * strings and no arithmetic links them here, so Amt is not computed from Price and Qty and must be
 * set on its own.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class RoundUpModel : BaseModel
    {
        private bool _isShow;

        public bool IsShow
        {
            get { return _isShow; }
            set { _isShow = value; OnPropertyChanged("IsShow"); }
        }

        private string _code;

        public string Code
        {
            get { return _code; }
            set { _code = value; OnPropertyChanged("Code"); }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        /// <summary>
        /// Independent of Price; setting Price does not change HasPrice.
        /// </summary>
        private bool _hasPrice;

        public bool HasPrice
        {
            get { return _hasPrice; }
            set { _hasPrice = value; OnPropertyChanged("HasPrice"); }
        }

        private string _price;

        public string Price
        {
            get { return _price; }
            set { _price = value; OnPropertyChanged("Price"); }
        }

        private string _message;

        public string Message
        {
            get { return _message; }
            set { _message = value; OnPropertyChanged("Message"); }
        }

        private string _qty;

        public string Qty
        {
            get { return _qty; }
            set { _qty = value; OnPropertyChanged("Qty"); }
        }

        private string _amt;

        public string Amt
        {
            get { return _amt; }
            set { _amt = value; OnPropertyChanged("Amt"); }
        }
    }
}
