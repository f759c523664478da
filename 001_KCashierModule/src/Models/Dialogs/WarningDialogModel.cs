/*
 * Bindable text for a warning dialog: a title, a message and a separate error message, each
 * raising OnPropertyChanged when assigned. All three start null, so a bound text element shows
 * nothing until it is set.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    public class WarningDialogModel : BaseModel
    {
        private string title;
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }
        private string msg;
        public string Msg
        {
            get
            {
                return msg;
            }
            set
            {
                msg = value;
                OnPropertyChanged("Msg");
            }
        }

        string _errorMsg;
        /// <summary>
        /// 错误信息
        /// </summary>
        public string ErrorMsg
        {
            get { return _errorMsg; }
            set
            {
                _errorMsg = value;
                OnPropertyChanged("ErrorMsg");
            }
        }
    }
}
