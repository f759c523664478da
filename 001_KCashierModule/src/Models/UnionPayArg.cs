/*
 * Describes one bindable parameter entry: Key, Value and display Name, plus flags for file-path
 * values, optional entries, a checked state and tip visibility. It also carries a ToolKey, tip
 * text and an Is_no_encrypt value. Each setter stores the value and calls OnPropertyChanged with
 * the property's name.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class UnionPayArg : BaseModel
    {
        private string _key;

        public string Key
        {
            get { return _key; }
            set { _key = value; OnPropertyChanged("Key"); }
        }

        private string _value;

        public string Value
        {
            get { return _value; }
            set { _value = value; OnPropertyChanged("Value"); }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        /// <summary>
        /// Only marks the entry; Value is not checked to be a path.
        /// </summary>
        private bool _isFilePath;

        public bool IsFilePath
        {
            get { return _isFilePath; }
            set { _isFilePath = value; OnPropertyChanged("IsFilePath"); }
        }

        private string _toolKey;

        public string ToolKey
        {
            get { return _toolKey; }
            set { _toolKey = value; OnPropertyChanged("ToolKey"); }
        }

        /// <summary>
        /// Is_no_encrypt is a string, not a bool, so it can hold any text, including null and
        /// empty; no conversion happens here.
        /// </summary>
        private string _is_no_encrypt;

        public string Is_no_encrypt
        {
            get { return _is_no_encrypt; }
            set { _is_no_encrypt = value; OnPropertyChanged("Is_no_encrypt"); }
        }

        private bool _isOptional;

        public bool IsOptional
        {
            get { return _isOptional; }
            set { _isOptional = value; OnPropertyChanged("IsOptional"); }
        }

        /// <summary>
        /// ShowTip holds text, while IsShowTip is a separate bool; setting the text does not turn
        /// IsShowTip on.
        /// </summary>
        private string _showTip;

        public string ShowTip
        {
            get { return _showTip; }
            set { _showTip = value; OnPropertyChanged("ShowTip"); }
        }

        private bool _check;

        public bool Check
        {
            get { return _check; }
            set { _check = value; OnPropertyChanged("Check"); }
        }

        private bool _isShowTip;

        public bool IsShowTip
        {
            get { return _isShowTip; }
            set { _isShowTip = value; OnPropertyChanged("IsShowTip"); }
        }
    }
}
