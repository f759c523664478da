/*
 * Backs a failure dialog with four bindable strings: an icon, a title, content and an error
 * message. Every setter ignores a value equal to the current one, counting null as equal to null,
 * and otherwise stores it and raises PropertyChanged naming that property. No value is set up
 * front, so all four start null until a caller assigns them.
 */
using System;
using System.ComponentModel;

namespace K.LoginModule.Models.Dialogs
{
    public class FailDialogModel : INotifyPropertyChanged
    {
        private string _icon;

        public string Icon
        {
            get => _icon;
            set
            {
                if (string.Equals(_icon, value)) return;
                _icon = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Icon)));
            }
        }

        private string _title;

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value)) return;
                _title = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Title)));
            }
        }

        private string _content;

        public string Content
        {
            get => _content;
            set
            {
                if (string.Equals(_content, value)) return;
                _content = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Content)));
            }
        }

        private string _errorMsg;

        public string ErrorMsg
        {
            get => _errorMsg;
            set
            {
                if (string.Equals(_errorMsg, value))
                    return;
                _errorMsg = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ErrorMsg)));
            }
        }

        /// <summary>
        /// The field: target puts NonSerialized on the delegate field behind the event, keeping
        /// subscribers out of serialized copies.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // The ?. reads the delegate once, so nothing runs with no subscribers; handlers run on
            // the setter's thread before it returns.
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
