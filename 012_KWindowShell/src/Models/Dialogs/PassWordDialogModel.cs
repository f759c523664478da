/*
 * Carries the password dialog's error tip, its visibility flag and the confirm button label; the
 * view model sets TipTxt and ShowTip together when a check fails.
 */
using K.Core.Models;

namespace K.WindowShell.Models.Dialogs
{
    public class PassWordDialogModel : BaseModel
    {
        private string tipTxt;
        public string TipTxt
        {
            get { return tipTxt; }
            set { tipTxt = value; OnPropertyChanged(nameof(TipTxt)); }
        }

        private bool showTip;
        public bool ShowTip
        {
            get { return showTip; }
            set { showTip = value; OnPropertyChanged(nameof(ShowTip)); }
        }

        /// <summary>
        /// Defaults to "Enter"; the view model's constructor overwrites it.
        /// </summary>
        private string enterKeyText = "Enter";
        public string EnterKeyText
        {
            get { return enterKeyText; }
            set { enterKeyText = value; OnPropertyChanged(nameof(EnterKeyText)); }
        }
    }
}
