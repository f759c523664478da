/*
 * Pairs a PayResultType outcome with message text. Type starts at the enum's zero value until
 * assigned, and Message starts null.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    public class PayResult : BaseModel
    {
        private PayResultType _type;

        public PayResultType Type
        {
            get { return _type; }
            set { _type = value; OnPropertyChanged("Type"); }
        }

        private string _message;

        public string Message
        {
            get { return _message; }
            set { _message = value; OnPropertyChanged("Message"); }
        }
    }
}
