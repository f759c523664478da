using System;
using System.ComponentModel;
namespace K.SystemInitModule.Models
{
    public class SetServerModel : INotifyPropertyChanged
    {
        private bool _showTip;
        private string _tipText;
        private bool _isWait;
        private bool _isTextSelectAll;

        public event PropertyChangedEventHandler PropertyChanged;

        public string PreServerStr { get; set; } = "http://";
        public string Server
        {
            get { return _server; }
            set
            {
                if (string.Equals(_server, value, StringComparison.Ordinal))
                {
                    return;
                }
                _server = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Server)));
            }
        }
        /// <summary>
        /// Backing fields can follow their properties because member order has no effect here.
        /// _server and _port start as null, so Server and Port read null until they are set.
        /// </summary>
        private string _server;

        public string Port
        {
            get { return _port; }
            set
            {
                // Comparison is ordinal, so "8080" and " 8080" differ and a padded value is stored
                // and announced as a change; no trimming or numeric check happens here.
                if (string.Equals(_port, value, StringComparison.Ordinal))
                {
                    return;
                }
                _port = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Port)));
            }
        }

        private string _port;

        public bool ShowTip
        {
            get { return _showTip; }
            set
            {
                if (_showTip == value)
                {
                    return;
                }
                _showTip = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ShowTip)));
            }
        }


        /// <summary>
        /// 搜索 提示
        /// </summary>
        public string TipText
        {
            get { return _tipText; }
            set
            {
                if (string.Equals(_tipText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _tipText = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(TipText)));
            }
        }

        /// <summary>
        /// 正在搜索当中
        /// </summary>
        public bool IsWait
        {
            get { return _isWait; }
            set
            {
                if (_isWait == value)
                {
                    return;
                }
                _isWait = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsWait)));
            }
        }


        /// <summary>
        /// 当前文本被全全选中
        /// </summary>
        public bool IsTextSelectAll
        {
            get { return _isTextSelectAll; }
            set
            {
                if (_isTextSelectAll == value)
                {
                    return;
                }
                _isTextSelectAll = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsTextSelectAll)));
            }
        }

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // Reading PropertyChanged into a local once keeps the null check and the call on the
            // same delegate, even if handlers are removed concurrently.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }
    }
}
