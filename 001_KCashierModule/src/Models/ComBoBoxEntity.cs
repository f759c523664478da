/*
 * Pairs a string Key with a string Value; each setter stores the value and then passes the
 * matching property name to OnPropertyChanged.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class ComBoBoxEntity : BaseModel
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
    }
}
