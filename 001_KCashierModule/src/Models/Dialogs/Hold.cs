/*
 * Small bindable record with an id and an IsLast flag; the property is lower-case id and
 * OnPropertyChanged receives "id", so bindings must use that exact spelling.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    public class Hold : BaseModel
    {
        private string _id;

        public string id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("id"); }
        }

        private bool _isLast;

        public bool IsLast
        {
            get { return _isLast; }
            set { _isLast = value; OnPropertyChanged("IsLast"); }
        }
    }
}
