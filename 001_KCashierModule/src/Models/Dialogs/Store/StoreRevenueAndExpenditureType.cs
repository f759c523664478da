/*
 * Describes one selectable type with a position, an id, a name, a check flag and a shortcut flag,
 * each setter storing its value and then calling OnPropertyChanged with the property name.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs.Store
{
    public class StoreRevenueAndExpenditureType : BaseModel
    {
        /// <summary>
        /// Index is stored as given, and nothing here keeps it unique or in step with the entry's
        /// position in a list.
        /// </summary>
        private int _index;

        public int Index
        {
            get { return _index; }
            set { _index = value; OnPropertyChanged("Index"); }
        }

        private bool _isOpenShortKey;

        public bool IsOpenShortKey
        {
            get { return _isOpenShortKey; }
            set { _isOpenShortKey = value; OnPropertyChanged("IsOpenShortKey"); }
        }

        private string _id;

        public string Id
        {
            get { return _id; }
            set { _id = value; OnPropertyChanged("Id"); }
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
