/*
 * Bindable row for one member-payment detail. It holds the payment code, index and row positions,
 * name, current and source amounts, a disable marker, the balance and its description, an error
 * message and an edit flag. Setters call OnPropertyChanged with literal property names; Index and
 * Row are ints, and everything else except IsEdit is text.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    public class PayVipPayDetailModel : BaseModel
    {
        private string _payNo;

        public string PayNo
        {
            get { return _payNo; }
            set { _payNo = value; OnPropertyChanged("PayNo"); }
        }

        /// <summary>
        /// Index and Row are separate ints, both 0 until set.
        /// </summary>
        private int _index;

        public int Index
        {
            get { return _index; }
            set { _index = value; OnPropertyChanged("Index"); }
        }

        private int _row;

        public int Row
        {
            get { return _row; }
            set { _row = value; OnPropertyChanged("Row"); }
        }

        private string _payName;

        public string PayName
        {
            get { return _payName; }
            set { _payName = value; OnPropertyChanged("PayName"); }
        }

        private string _payAmt;

        public string PayAmt
        {
            get { return _payAmt; }
            set { _payAmt = value; OnPropertyChanged("PayAmt"); }
        }

        /// <summary>
        /// SrcPayAmt is stored alongside PayAmt and is never synchronised with it here, so an
        /// edited PayAmt leaves SrcPayAmt untouched.
        /// </summary>
        private string _srcPayAmt;

        public string SrcPayAmt
        {
            get { return _srcPayAmt; }
            set { _srcPayAmt = value; OnPropertyChanged("SrcPayAmt"); }
        }

        /// <summary>
        /// Disable is a string, not a bool, and this class does not interpret the text assigned to
        /// it.
        /// </summary>
        private string _disable;

        public string Disable
        {
            get { return _disable; }
            set { _disable = value; OnPropertyChanged("Disable"); }
        }

        private string _payBalance;

        public string PayBalance
        {
            get { return _payBalance; }
            set { _payBalance = value; OnPropertyChanged("PayBalance"); }
        }

        private string _payBalanceDesc;

        public string PayBalanceDesc
        {
            get { return _payBalanceDesc; }
            set { _payBalanceDesc = value; OnPropertyChanged("PayBalanceDesc"); }
        }

        private string _errMsg;

        public string ErrMsg
        {
            get { return _errMsg; }
            set { _errMsg = value; OnPropertyChanged("ErrMsg"); }
        }

        private bool _isEdit;

        public bool IsEdit
        {
            get { return _isEdit; }
            set { _isEdit = value; OnPropertyChanged("IsEdit"); }
        }
    }
}
