/*
 * Describes one goods line of an order, mixing plain auto-properties with properties that raise
 * OnPropertyChanged. Only the second group notifies, so a view bound to code, name, unit, price or
 * amt does not refresh when those are reassigned after it reads them. Quantities, prices and flags
 * are all strings, leaving parsing and formatting to the code that fills and reads them.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class OrderGoods : BaseModel
    {
        /// <summary>
        /// 商品编码、名称、单位、售价与金额
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// Plain auto-properties from here through amt, so setting them raises no change
        /// notification.
        /// </summary>
        public string name { get; set; }

        public string unit { get; set; }

        public string price { get; set; }

        public string amt { get; set; }

        private string _org_spec_price;

        public string org_spec_price
        {
            get { return _org_spec_price; }
            set { _org_spec_price = value; OnPropertyChanged("org_spec_price"); }
        }

        private string _org_price;

        public string org_price
        {
            get { return _org_price; }
            set { _org_price = value; OnPropertyChanged("org_price"); }
        }

        /// <summary>
        /// Qty, Org_qty and LastQty are independent strings with no code here tying them together,
        /// so changing one leaves the others as they were.
        /// </summary>
        private string _qty;

        public string Qty
        {
            get { return _qty; }
            set { _qty = value; OnPropertyChanged("Qty"); }
        }

        private string _qty_flag;

        public string qty_flag
        {
            get { return _qty_flag; }
            set { _qty_flag = value; OnPropertyChanged("qty_flag"); }
        }

        private string _regexStr;

        public string RegexStr
        {
            get { return _regexStr; }
            set { _regexStr = value; OnPropertyChanged("RegexStr"); }
        }

        private bool _ishotkey;

        public bool Ishotkey
        {
            get { return _ishotkey; }
            set { _ishotkey = value; OnPropertyChanged("Ishotkey"); }
        }

        /// <summary>
        /// Nothing in this type sets or reads this flag; it changes only when outside code assigns
        /// it.
        /// </summary>
        private bool _alreadyReturned;

        public bool alreadyReturned
        {
            get { return _alreadyReturned; }
            set { _alreadyReturned = value; OnPropertyChanged("alreadyReturned"); }
        }

        private string _status;

        public string status
        {
            get { return _status; }
            set { _status = value; OnPropertyChanged("status"); }
        }

        /// <summary>
        /// Check is held per line; setting it on one line does not clear it on others.
        /// </summary>
        private bool _check;

        public bool Check
        {
            get { return _check; }
            set { _check = value; OnPropertyChanged("Check"); }
        }

        private string _lastQty;

        public string LastQty
        {
            get { return _lastQty; }
            set { _lastQty = value; OnPropertyChanged("LastQty"); }
        }

        private string _line_id;

        public string line_id
        {
            get { return _line_id; }
            set { _line_id = value; OnPropertyChanged("line_id"); }
        }

        private string _row;

        public string row
        {
            get { return _row; }
            set { _row = value; OnPropertyChanged("row"); }
        }

        private string _org_qty;

        public string Org_qty
        {
            get { return _org_qty; }
            set { _org_qty = value; OnPropertyChanged("Org_qty"); }
        }

        private string _is_default_max_qty;

        public string Is_default_max_qty
        {
            get { return _is_default_max_qty; }
            set { _is_default_max_qty = value; OnPropertyChanged("Is_default_max_qty"); }
        }
    }
}
