/*
 * Holds the login screen state for binding: credentials, an error flag, an icon, two field border
 * brushes, a brightness flag, a combined branch and POS id, a version and a POS message. Each
 * setter compares the new value with the stored one, returns on a match, and otherwise stores it
 * and raises PropertyChanged naming that property. Three string defaults come from the
 * application's resources while field initializers run, so building an instance requires
 * Application.Current with those keys present. The other string properties start null and the
 * flags start false.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace K.LoginModule.Models
{
    public class LoginModel : INotifyPropertyChanged
    {
        private string _loginId;

        public string LoginId
        {
            get => _loginId;
            set
            {
                if (string.Equals(_loginId, value)) return;
                _loginId = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LoginId)));
            }
        }

        private string _password;

        public string Password
        {
            get => _password;
            set
            {
                if (string.Equals(_password, value)) return;
                _password = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Password)));
            }
        }

        private bool _isErrorJump;

        public bool IsErrorJump
        {
            get => _isErrorJump;
            set
            {
                // Booleans compare with ==, so setting IsErrorJump to true twice raises the event
                // only once; a listener that must see a repeat needs the flag reset to false
                // first.
                if (_isErrorJump == value) return;
                _isErrorJump = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsErrorJump)));
            }
        }

        /// <summary>
        /// The value is read with ToString at construction; a missing key gives null from the
        /// indexer and a NullReferenceException here.
        /// </summary>
        private string _imageIcon1 = Application.Current.Resources["LoginIcon"].ToString();

        public string ImageIcon1
        {
            get => _imageIcon1;
            set
            {
                if (string.Equals(_imageIcon1, value)) return;
                _imageIcon1 = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ImageIcon1)));
            }
        }

        /// <summary>
        /// Both border brushes start from the same resource key, so they begin equal and change
        /// only through their own setters.
        /// </summary>
        private string _loginNameBoderBrush = Application.Current.Resources["FFFFFFF20_D4D5DA_FFFFFF20_D4D5DA_Brush"].ToString();

        public string LoginNameBoderBrush
        {
            get => _loginNameBoderBrush;
            set
            {
                if (string.Equals(_loginNameBoderBrush, value)) return;
                _loginNameBoderBrush = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LoginNameBoderBrush)));
            }
        }

        private string _loginPwdBoderBrush = Application.Current.Resources["FFFFFFF20_D4D5DA_FFFFFF20_D4D5DA_Brush"].ToString();

        public string LoginPwdBoderBrush
        {
            get => _loginPwdBoderBrush;
            set
            {
                if (string.Equals(_loginPwdBoderBrush, value)) return;
                _loginPwdBoderBrush = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LoginPwdBoderBrush)));
            }
        }

        private bool _isBright;

        public bool IsBright
        {
            get => _isBright;
            set
            {
                if (_isBright == value) return;
                _isBright = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsBright)));
            }
        }

        /// <summary>
        /// The branch and POS id are held as one preformatted string; nothing here splits or checks
        /// its parts.
        /// </summary>
        private string _branchIdAndPosId;

        public string BranchIdAndPosId
        {
            get => _branchIdAndPosId;
            set
            {
                if (string.Equals(_branchIdAndPosId, value)) return;
                _branchIdAndPosId = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(BranchIdAndPosId)));
            }
        }

        private string _version;

        public string Version
        {
            get => _version;
            set
            {
                if (string.Equals(_version, value)) return;
                _version = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Version)));
            }
        }

        private string _posMessage;

        public string PosMessage
        {
            get => _posMessage;
            set
            {
                if (string.Equals(_posMessage, value)) return;
                _posMessage = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(PosMessage)));
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The method is protected, so a subclass can raise the event for any property name; the
        /// same args object is passed to every handler as is.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }
    }
}
