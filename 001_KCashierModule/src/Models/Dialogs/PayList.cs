/*
 * Bindable row for a list of recorded payments. It holds selection and edit flags, a loading flag,
 * the row label, payment names, the paid and shared amounts, and currency text. All values except
 * the three flags are strings, and each setter calls OnPropertyChanged with its literal property
 * name even when the value is unchanged.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    public class PayList : BaseModel
    {
        private bool _isSelect;

        public bool IsSelect
        {
            get { return _isSelect; }
            set { _isSelect = value; OnPropertyChanged("IsSelect"); }
        }

        private string _row;

        public string Row
        {
            get { return _row; }
            set { _row = value; OnPropertyChanged("Row"); }
        }

        /// <summary>
        /// ShareAmt and Pay_amt are stored separately; nothing here derives one from the other or
        /// parses either.
        /// </summary>
        private string _shareAmt;

        public string ShareAmt
        {
            get { return _shareAmt; }
            set { _shareAmt = value; OnPropertyChanged("ShareAmt"); }
        }

        private string _pay_name;

        public string Pay_name
        {
            get { return _pay_name; }
            set { _pay_name = value; OnPropertyChanged("Pay_name"); }
        }

        private string _pay_name_ext;

        public string Pay_name_ext
        {
            get { return _pay_name_ext; }
            set { _pay_name_ext = value; OnPropertyChanged("Pay_name_ext"); }
        }

        /// <summary>
        /// IsEdit and IsSelect are independent; setting one never changes the other.
        /// </summary>
        private bool _isEdit;

        public bool IsEdit
        {
            get { return _isEdit; }
            set { _isEdit = value; OnPropertyChanged("IsEdit"); }
        }

        private bool _showLoading;

        public bool ShowLoading
        {
            get { return _showLoading; }
            set { _showLoading = value; OnPropertyChanged("ShowLoading"); }
        }

        private string _pay_amt;

        public string Pay_amt
        {
            get { return _pay_amt; }
            set { _pay_amt = value; OnPropertyChanged("Pay_amt"); }
        }

        private string _pay_currency_info;

        public string Pay_currency_info
        {
            get { return _pay_currency_info; }
            set { _pay_currency_info = value; OnPropertyChanged("Pay_currency_info"); }
        }
    }
}
