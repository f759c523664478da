/*
 * A bindable warehouse entry with Name, Code, a Row number and a Check flag. Each setter stores
 * the value and calls OnPropertyChanged with its name, and Row defaults to 0.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class Warehouse : BaseModel
    {
        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private string _code;

        public string Code
        {
            get { return _code; }
            set { _code = value; OnPropertyChanged("Code"); }
        }

        private int _row;

        public int Row
        {
            get { return _row; }
            set { _row = value; OnPropertyChanged("Row"); }
        }

        private bool _check;

        public bool Check
        {
            get { return _check; }
            set { _check = value; OnPropertyChanged("Check"); }
        }
    }
}
