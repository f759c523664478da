/*
 * Backs a query dialog's input state: the typed text, whether the keyboard and card-read option
 * show, and the card mode that goes with the text.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
  public  class QueryDialogModel:BaseModel
    {
        private bool isShowKeyboard;

        public bool IsShowKeyboard
        {
            get { return isShowKeyboard; }
            set { isShowKeyboard = value; OnPropertyChanged("IsShowKeyboard"); }
        }

        private string txt;

        public string Txt
        {
            get { return txt; }
            set
            {
                // Clearing CardMode on every Txt assignment means a card mode must be set after
                // the text, or it is lost.
                CardMode = "";
                txt = value;
                OnPropertyChanged("Txt");
            }
        }
        public string CardMode { get; set; } = "";

        private bool showReadCard = true;

        public bool ShowReadCard
        {
            get { return showReadCard; }
            set
            {
                showReadCard = value;
                OnPropertyChanged("ShowReadCard");
            }
        }

    }
}
