/*
 * Extends the shared payment state with an input string, a tip text with its visibility flag, and
 * an owed amount. The input and the amount stay as text. Any parsing or checking happens in the
 * code that reads them.
 */
using K.CashierModule.Models.Dialogs;
using K.Core.Models;

namespace K.CashierModule.Models.CommonDialog.Pay
{
    public class CustomPayDialogModel : BasePayModel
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

        private string _tipTxt;

        public string TipTxt
        {
            get { return _tipTxt; }
            set { _tipTxt = value; OnPropertyChanged("TipTxt"); }
        }

        private string _oweAmt;

        public string OweAmt
        {
            get { return _oweAmt; }
            set { _oweAmt = value; OnPropertyChanged("OweAmt"); }
        }
    }
}
