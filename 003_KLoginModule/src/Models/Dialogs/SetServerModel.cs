/*
 * Holds the values a dialog binds to: a server string, a port string, a busy flag and a fixed text
 * prefix. Each setter raises PropertyChanged only when the value really changes, so bound views
 * refresh without repeated notifications.
 */
using System;
using System.ComponentModel;

namespace K.LoginModule.Models.Dialogs
{
    public class SetServerModel : INotifyPropertyChanged
    {
        private string server;
        private string port;
        private bool isWait;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This plain auto-property raises no change notification, so a bound view won't see later
        /// assignments.
        /// </summary>
        public string PreServerStr { get; set; } = "http://";
        public string Server
        {
            get => server;
            set
            {
                // Ordinal comparison counts a case-only edit such as "Host" to "host" as a change,
                // while null to null raises nothing.
                if (!String.Equals(server, value, StringComparison.Ordinal))
                {
                    server = value;
                    RaisePropertyChanged(nameof(Server));
                }
            }
        }

        public string Port
        {
            get => port;
            set
            {
                if (!String.Equals(port, value, StringComparison.Ordinal))
                {
                    port = value;
                    RaisePropertyChanged(nameof(Port));
                }
            }
        }

        public bool IsWait
        {
            get => isWait;
            set
            {
                // Setting the same flag twice raises the event only once.
                if (isWait != value)
                {
                    isWait = value;
                    RaisePropertyChanged(nameof(IsWait));
                }
            }
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed on another thread after the null
            // check can't cause a null call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
