/*
 * Describes one function button: number, name, hotkey, image, an open flag and the text to show
 * when it is not open, plus flags for showing the hotkey and the checked state. Is_open is a
 * string rather than a bool, so callers compare it with whatever text marks a function as open;
 * this class does not interpret it. ShowHotkey is set apart from Hotkey, so an empty Hotkey can
 * still be flagged for display unless the owner clears the flag.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    public class ItemFuncInfo : BaseModel
    {
        private string _no;

        public string No
        {
            get { return _no; }
            set { _no = value; OnPropertyChanged("No"); }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private string _hotkey;

        public string Hotkey
        {
            get { return _hotkey; }
            set { _hotkey = value; OnPropertyChanged("Hotkey"); }
        }

        private string _is_open;

        public string Is_open
        {
            get { return _is_open; }
            set { _is_open = value; OnPropertyChanged("Is_open"); }
        }

        private bool _showHotkey;

        public bool ShowHotkey
        {
            get { return _showHotkey; }
            set { _showHotkey = value; OnPropertyChanged("ShowHotkey"); }
        }

        private bool _isCheck;

        public bool IsCheck
        {
            get { return _isCheck; }
            set { _isCheck = value; OnPropertyChanged("IsCheck"); }
        }

        private string _btnImage;

        public string BtnImage
        {
            get { return _btnImage; }
            set { _btnImage = value; OnPropertyChanged("BtnImage"); }
        }

        private string _not_open_msg;

        public string Not_open_msg
        {
            get { return _not_open_msg; }
            set { _not_open_msg = value; OnPropertyChanged("Not_open_msg"); }
        }
    }
}
