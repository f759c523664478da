/*
 * Holds one hotkey entry with a number, a code, the hotkey text, a name, a check flag and two line
 * flags, each setter storing its value and then calling OnPropertyChanged with the property name.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class HotKeyInfoModel : BaseModel
    {
        private bool _isCheck;

        public bool IsCheck
        {
            get { return _isCheck; }
            set { _isCheck = value; OnPropertyChanged("IsCheck"); }
        }

        private bool _isShowLine;

        public bool IsShowLine
        {
            get { return _isShowLine; }
            set { _isShowLine = value; OnPropertyChanged("IsShowLine"); }
        }

        private string _no;

        public string No
        {
            get { return _no; }
            set { _no = value; OnPropertyChanged("No"); }
        }

        private string _code;

        public string Code
        {
            get { return _code; }
            set { _code = value; OnPropertyChanged("Code"); }
        }

        private string _hotkey;

        public string Hotkey
        {
            get { return _hotkey; }
            set { _hotkey = value; OnPropertyChanged("Hotkey"); }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        /// <summary>
        /// IsNotLine is a separate field from IsShowLine, and nothing keeps them opposite. Both can
        /// be true or both false unless the caller sets them together.
        /// </summary>
        private bool _isNotLine;

        public bool IsNotLine
        {
            get { return _isNotLine; }
            set { _isNotLine = value; OnPropertyChanged("IsNotLine"); }
        }
    }
}
