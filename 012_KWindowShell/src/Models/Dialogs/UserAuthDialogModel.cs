/*
 * Holds the user authorization dialog's credentials, POS id and tip state for binding. ButtonInfo
 * is a plain caption holder; because it does not derive from BaseModel, it raises no change
 * notifications. The view model's open handler sets only PosId.
 */
using K.Core.Models;

namespace K.WindowShell.Models.Dialogs
{
    public class ButtonInfo
    {
        public string Txt { get; set; }
    }

    public class UserAuthDialogModel : BaseModel
    {
        private string userName;
        public string UserName
        {
            get { return userName; }
            set { userName = value; OnPropertyChanged(nameof(UserName)); }
        }

        private string password;
        public string Password
        {
            get { return password; }
            set { password = value; OnPropertyChanged(nameof(Password)); }
        }

        private string posid;
        public string PosId
        {
            get { return posid; }
            set { posid = value; OnPropertyChanged(nameof(PosId)); }
        }

        /// <summary>
        /// ShowTip and TipTxt are independent, so both must be set to show a message.
        /// </summary>
        private bool showTip;
        public bool ShowTip
        {
            get { return showTip; }
            set { showTip = value; OnPropertyChanged(nameof(ShowTip)); }
        }

        private string tipTxt;
        public string TipTxt
        {
            get { return tipTxt; }
            set { tipTxt = value; OnPropertyChanged(nameof(TipTxt)); }
        }
    }
}
