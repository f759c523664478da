/*
 * Holds one bindable list of ChangeICardTypeData. Assigning TypeList replaces the whole collection
 * and calls OnPropertyChanged with "TypeList", while adding or removing entries inside the
 * collection does not pass through this setter.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs.ChangeICCard
{
    public class ChangeICardTypeModel : BaseModel
    {
        private ObservableCollection<ChangeICardTypeData> _typeList;

        public ObservableCollection<ChangeICardTypeData> TypeList
        {
            get { return _typeList; }
            set { _typeList = value; OnPropertyChanged("TypeList"); }
        }
    }
}
