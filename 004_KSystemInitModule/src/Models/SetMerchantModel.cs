/*
 * Holds the text fields and three flags of an editable view for data binding, and raises
 * PropertyChanged whenever a notifying property actually changes. String setters use ordinal
 * comparison and bool setters use plain equality, and each returns before storing when the value
 * is unchanged. Otherwise the field is written first and OnPropertyChanged runs second, so
 * handlers reading the property back see the new value. SrcPosId is the one plain auto-property
 * and never notifies.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
namespace K.SystemInitModule.Models
{
    public class SetMerchantModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields start as null and false. The field behind TipText is declared further
        /// down, beside its property.
        /// </summary>
        private string _type;
        private string _posId;
        private string _address;
        private string _port;
        private string _merchant;
        private string _store;
        private string _tipIcon;
        private bool _isWait;
        private bool _isManual;
        private bool _isTextSelectAll;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This plain auto-property has no change notification, so a binding reads it but is not
        /// told when code assigns it later. It is separate from PosId, and nothing here copies one
        /// into the other.
        /// </summary>
        public string SrcPosId { get; set; }

        public string Type
        {
            get { return _type; }
            set
            {
                // The static string.Equals accepts null on either side, so assigning null to a
                // null Type returns early without throwing, but assigning "" to a null Type raises
                // the event.
                if (string.Equals(_type, value, StringComparison.Ordinal))
                {
                    return;
                }
                _type = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Type)));
            }
        }

        public string PosId
        {
            get { return _posId; }
            set
            {
                if (string.Equals(_posId, value, StringComparison.Ordinal))
                {
                    return;
                }
                _posId = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(PosId)));
            }
        }

        public string Address
        {
            get { return _address; }
            set
            {
                if (string.Equals(_address, value, StringComparison.Ordinal))
                {
                    return;
                }
                _address = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Address)));
            }
        }

        /// <summary>
        /// Port is kept as text, so the setter accepts any string, including empty or non-numeric
        /// input, without parsing or range checks.
        /// </summary>
        public string Port
        {
            get { return _port; }
            set
            {
                if (string.Equals(_port, value, StringComparison.Ordinal))
                {
                    return;
                }
                _port = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Port)));
            }
        }

        public string Merchant
        {
            get { return _merchant; }
            set
            {
                if (string.Equals(_merchant, value, StringComparison.Ordinal))
                {
                    return;
                }
                _merchant = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Merchant)));
            }
        }

        public string Store
        {
            get { return _store; }
            set
            {
                if (string.Equals(_store, value, StringComparison.Ordinal))
                {
                    return;
                }
                _store = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Store)));
            }
        }

        public string TipIcon
        {
            get { return _tipIcon; }
            set
            {
                if (string.Equals(_tipIcon, value, StringComparison.Ordinal))
                {
                    return;
                }
                _tipIcon = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(TipIcon)));
            }
        }

        private string _tipText;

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
            // As with every bool property here, assigning the current value does nothing, while
            // toggling true to false and back raises two events.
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
        /// 手动输入
        /// </summary>
        public bool IsManual
        {
            get { return _isManual; }
            set
            {
                if (_isManual == value)
                {
                    return;
                }
                _isManual = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsManual)));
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
            // The local copy stops the event from becoming null between the check and the call if
            // the last handler unsubscribes on another thread. Handlers run synchronously, so a
            // handler that throws propagates out of the setter after the field has already been
            // updated.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }
    }
}
