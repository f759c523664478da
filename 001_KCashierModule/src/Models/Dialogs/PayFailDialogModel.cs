/*
 * Holds one failure message for a payment-failure dialog; each assignment calls OnPropertyChanged.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    public class PayFailDialogModel : BaseModel
    {
        private string _message;

        public string Message
        {
            get { return _message; }
            set { _message = value; OnPropertyChanged("Message"); }
        }
    }
}
