/*
 * Holds a query string and an open flag, both kept as strings; each setter stores the value and
 * then passes the property's name to OnPropertyChanged.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class ClickMore : BaseModel
    {
        private string _queryStr;

        public string queryStr
        {
            get { return _queryStr; }
            set { _queryStr = value; OnPropertyChanged("queryStr"); }
        }

        private string _isOpen;

        public string isOpen
        {
            get { return _isOpen; }
            set { _isOpen = value; OnPropertyChanged("isOpen"); }
        }
    }
}
