/*
 * Carries the fields of a user code and password prompt for binding, plus a tip flag, a password
 * border brush and a panel height. Each setter skips a value equal to the current one and
 * otherwise raises PropertyChanged with its own property name. The brush default is read from the
 * application's resources when an instance is built, so an instance can only be created while a
 * WPF Application holding that resource is running.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace K.LoginModule.Models.Dialogs
{
    public class CasherAuthModel : INotifyPropertyChanged
    {
        private string _userCode;

        public string UserCode
        {
            get => _userCode;
            set
            {
                // string.Equals treats two nulls as equal and compares ordinally, so a change of
                // letter case alone still raises the event.
                if (string.Equals(_userCode, value)) return;
                _userCode = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(UserCode)));
            }
        }

        private string _userPwd;

        public string UserPwd
        {
            get => _userPwd;
            set
            {
                if (string.Equals(_userPwd, value)) return;
                _userPwd = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(UserPwd)));
            }
        }

        private bool _showTip;

        public bool ShowTip
        {
            get => _showTip;
            set
            {
                if (_showTip == value) return;
                _showTip = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ShowTip)));
            }
        }

        /// <summary>
        /// If the key is missing, the resource indexer yields null and construction throws here;
        /// otherwise the resource is kept as its ToString text.
        /// </summary>
        private string _pwdBoderBrush = Application.Current.Resources["LoginBoderBrush"].ToString();

        public string PwdBoderBrush
        {
            get => _pwdBoderBrush;
            set
            {
                if (string.Equals(_pwdBoderBrush, value)) return;
                _pwdBoderBrush = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(PwdBoderBrush)));
            }
        }

        /// <summary>
        /// Starts at 900 and is not clamped, so any double, zero or negative included, passes
        /// through to listeners.
        /// </summary>
        private double _bdHeight = 900;

        public double BdHeight
        {
            get => _bdHeight;
            set
            {
                if (_bdHeight == value) return;
                _bdHeight = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(BdHeight)));
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
