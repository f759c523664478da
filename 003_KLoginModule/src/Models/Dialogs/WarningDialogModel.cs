/*
 * Holds a title, a message and an error text for a bound view. Each setter stores the new string
 * and raises PropertyChanged only when it differs by ordinal comparison, so assigning the same
 * text again triggers no refresh.
 */
using System;
using System.ComponentModel;

namespace K.LoginModule.Models.Dialogs
{
    public class WarningDialogModel : INotifyPropertyChanged
    {
        private string title;
        private string msg;
        private string errorMsg;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Title
        {
            get => title;
            set
            {
                // Strings differing only in case or culture-equivalent characters still count as
                // different and notify.
                if (!String.Equals(title, value, StringComparison.Ordinal))
                {
                    title = value;
                    RaisePropertyChanged(nameof(Title));
                }
            }
        }
        public string Msg
        {
            get => msg;
            set
            {
                if (!String.Equals(msg, value, StringComparison.Ordinal))
                {
                    msg = value;
                    RaisePropertyChanged(nameof(Msg));
                }
            }
        }
        public string ErrorMsg
        {
            get => errorMsg;
            set
            {
                // A change from null to an empty string counts as a change and raises the event.
                if (!String.Equals(errorMsg, value, StringComparison.Ordinal))
                {
                    errorMsg = value;
                    RaisePropertyChanged(nameof(ErrorMsg));
                }
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            // Reading the event into a local avoids a race with unsubscription between the null
            // check and the call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
