/*
 * Represents one selectable entry with a number, a name and a check flag, each setter storing the
 * value and calling OnPropertyChanged with the property name. Nothing here keeps other entries
 * unchecked.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    public class Saleman : BaseModel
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

        private bool _check;

        public bool Check
        {
            get { return _check; }
            set { _check = value; OnPropertyChanged("Check"); }
        }
    }
}
