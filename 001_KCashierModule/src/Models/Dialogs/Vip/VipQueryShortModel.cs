/*
 * Holds the bindable state of a short member-query dialog: a type code, a title, an input text
 * with its error text, and flags for card reading, waiting and showing the card-read option. Every
 * property except Type stores its value and then calls OnPropertyChanged with its own name.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs.Vip
{
    public class VipQueryShortModel : BaseModel
    {
        /// <summary>
        /// Type is an auto-property, so assigning it raises no change notification and bound views
        /// are not told when it changes.
        /// </summary>
        public string Type { get; set; }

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

        /// <summary>
        /// IsReadCard and IsShowReadCard are separate flags, and setting one leaves the other
        /// unchanged.
        /// </summary>
        public bool IsReadCard
        {
            get
            {
                return isReadCard;
            }
            set
            {
                isReadCard = value;
                OnPropertyChanged("IsReadCard");
            }
        }

        public string TxtInput
        {
            get
            {
                return txtInput;
            }
            set
            {
                txtInput = value;
                OnPropertyChanged("TxtInput");
            }
        }

        public string TxtErr
        {
            get
            {
                return txtErr;
            }
            set
            {
                txtErr = value;
                OnPropertyChanged("TxtErr");
            }
        }

        public bool IsWait
        {
            get
            {
                return isWait;
            }
            set
            {
                isWait = value;
                OnPropertyChanged("IsWait");
            }
        }

        public bool IsShowReadCard
        {
            get
            {
                return isShowReadCard;
            }
            set
            {
                isShowReadCard = value;
                OnPropertyChanged("IsShowReadCard");
            }
        }

        /// <summary>
        /// Every field starts at its default: strings are null and flags are false.
        /// </summary>
        private string title;
        private bool isReadCard;
        private string txtInput;
        private string txtErr;
        private bool isWait;
        private bool isShowReadCard;
    }
}
