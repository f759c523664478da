/*
 * Holds one entry of a selectable list as a position, a display name, a string value and a check
 * flag, each setter storing the value and calling OnPropertyChanged with the property name.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class DropInfo : BaseModel
    {
        private int _index;

        public int Index
        {
            get { return _index; }
            set { _index = value; OnPropertyChanged("Index"); }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private string _value;

        public string Value
        {
            get { return _value; }
            set { _value = value; OnPropertyChanged("Value"); }
        }

        /// <summary>
        /// Setting Check here does not clear Check on any other entry.
        /// </summary>
        private bool _check;

        public bool Check
        {
            get { return _check; }
            set { _check = value; OnPropertyChanged("Check"); }
        }
    }
}
