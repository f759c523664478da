/*
 * A bindable Name and Key string pair; each setter stores the value and calls OnPropertyChanged
 * with the property's literal name.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class ShortKeyInfo : BaseModel
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private string _key;

        public string Key
        {
            get { return _key; }
            set { _key = value; OnPropertyChanged("Key"); }
        }
    }
}
