/*
 * Adds bank payment input on top of BasePayModel: the entered text, the real paid amount, the owed
 * amount, and flags for a pay-amount error, a general error and showing the real amount. The
 * amounts are strings, and nothing here compares PayRealAmt with OweAmt.
 */
using K.CashierModule.Models.Dialogs;
using K.Core.Models;

namespace K.CashierModule.Models.CommonDialog.Pay
{
    public class BankPayDialogModel : BasePayModel
    {
        /// <summary>
        /// ErrorPayAmt and IsError are independent flags; setting one leaves the other unchanged.
        /// </summary>
        private bool _errorPayAmt;

        public bool ErrorPayAmt
        {
            get { return _errorPayAmt; }
            set { _errorPayAmt = value; OnPropertyChanged("ErrorPayAmt"); }
        }

        private string _input;

        public string Input
        {
            get { return _input; }
            set { _input = value; OnPropertyChanged("Input"); }
        }

        private bool _isError;

        public bool IsError
        {
            get { return _isError; }
            set { _isError = value; OnPropertyChanged("IsError"); }
        }

        private string _payRealAmt;

        public string PayRealAmt
        {
            get { return _payRealAmt; }
            set { _payRealAmt = value; OnPropertyChanged("PayRealAmt"); }
        }

        private string _oweAmt;

        public string OweAmt
        {
            get { return _oweAmt; }
            set { _oweAmt = value; OnPropertyChanged("OweAmt"); }
        }

        private bool _isShowPayRealAmt;

        public bool IsShowPayRealAmt
        {
            get { return _isShowPayRealAmt; }
            set { _isShowPayRealAmt = value; OnPropertyChanged("IsShowPayRealAmt"); }
        }
    }
}
