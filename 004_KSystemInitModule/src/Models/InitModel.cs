/*
 * Holds four flags and one status string for a view to bind to. Every property setter returns
 * early when the new value equals the stored one; otherwise it stores the value and only then
 * calls OnPropertyChanged with the property's name, so handlers fire just on real changes and read
 * the new value.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using K.Controls.Properties;
namespace K.SystemInitModule.Models
{
    public class InitModel : INotifyPropertyChanged
    {
        private bool _showLoading;
        private bool _isKeyboardMode;
        private bool _isTouchMode;
        private bool _isChoseOperateMode;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool ShowLoading
        {
            get { return _showLoading; }
            set
            {
                if (_showLoading == value)
                {
                    return;
                }
                _showLoading = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ShowLoading)));
            }
        }



        /// <summary>
        /// The initial text comes from the Lang resources in a field initializer, so no
        /// PropertyChanged is raised for it.
        /// </summary>
        private string _loadStr = Lang.tip_parsing_settings___;

        public string LoadStr
        {
            get { return _loadStr; }
            set
            {
                // Ordinal comparison is case-sensitive, so "Abc" replacing "abc" raises the event,
                // while null replacing null returns early.
                if (string.Equals(_loadStr, value, StringComparison.Ordinal))
                {
                    return;
                }
                _loadStr = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(LoadStr)));
            }
        }

        /// <summary>
        /// 键盘模式
        /// </summary>
        public bool IsKeyboardMode
        {
            get { return _isKeyboardMode; }
            set
            {
                if (_isKeyboardMode == value)
                {
                    return;
                }
                // IsKeyboardMode and IsTouchMode are separate fields, and setting one never
                // changes the other.
                _isKeyboardMode = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsKeyboardMode)));
            }
        }

        /// <summary>
        /// 触屏模式
        /// </summary>
        public bool IsTouchMode
        {
            get { return _isTouchMode; }
            set
            {
                if (_isTouchMode == value)
                {
                    return;
                }
                _isTouchMode = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsTouchMode)));
            }
        }

        public bool IsChoseOperateMode
        {
            get { return _isChoseOperateMode; }
            set
            {
                if (_isChoseOperateMode == value)
                {
                    return;
                }
                _isChoseOperateMode = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsChoseOperateMode)));
            }
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // The local copy keeps the null check and the call on one delegate, even if the last
            // handler unsubscribes on another thread.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }
    }
}
