/*
 * Holds state for a payment dialog with an owed amount, an actual pay amount, tip text, a payment
 * number, a scene and an error flag. It derives from BaseModel, so it declares its own PayNo and
 * Scene rather than taking them from BasePayModel. OweAmt and PayRealAmt are separate strings.
 * Nothing here compares them or sets ErrorPayAmt, which stays false until assigned.
 */
using K.Core.Models;

namespace K.CashierModule.Models.CommonDialog.Pay
{
    public class XddPayDialogModel : BaseModel
    {
        private bool _isShowTip;

        public bool IsShowTip
        {
            get { return _isShowTip; }
            set { _isShowTip = value; OnPropertyChanged("IsShowTip"); }
        }

        private string _input;

        public string Input
        {
            get { return _input; }
            set { _input = value; OnPropertyChanged("Input"); }
        }

        private string _oweAmt;

        public string OweAmt
        {
            get { return _oweAmt; }
            set { _oweAmt = value; OnPropertyChanged("OweAmt"); }
        }

        private string _payRealAmt;

        public string PayRealAmt
        {
            get { return _payRealAmt; }
            set { _payRealAmt = value; OnPropertyChanged("PayRealAmt"); }
        }

        private string _scene;

        public string Scene
        {
            get { return _scene; }
            set { _scene = value; OnPropertyChanged("Scene"); }
        }

        private string _payNo;

        public string PayNo
        {
            get { return _payNo; }
            set { _payNo = value; OnPropertyChanged("PayNo"); }
        }

        private string _tipTxt;

        public string TipTxt
        {
            get { return _tipTxt; }
            set { _tipTxt = value; OnPropertyChanged("TipTxt"); }
        }

        private bool _errorPayAmt;

        public bool ErrorPayAmt
        {
            get { return _errorPayAmt; }
            set { _errorPayAmt = value; OnPropertyChanged("ErrorPayAmt"); }
        }

        /// <summary>
        /// IsShowPayRealAmt and PayRealAmt are set separately. Turning the flag off does not clear
        /// the amount.
        /// </summary>
        private bool _isShowPayRealAmt;

        public bool IsShowPayRealAmt
        {
            get { return _isShowPayRealAmt; }
            set { _isShowPayRealAmt = value; OnPropertyChanged("IsShowPayRealAmt"); }
        }
    }
}
