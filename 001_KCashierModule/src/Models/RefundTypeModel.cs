/*
 * Wraps a bindable list of ReturnTypeData entries; TypeList is null until assigned, and replacing
 * it raises a change notification.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models
{
    public class RefundTypeModel : BaseModel
    {
        private ObservableCollection<ReturnTypeData> _typeList;

        public ObservableCollection<ReturnTypeData> TypeList
        {
            get { return _typeList; }
            set { _typeList = value; OnPropertyChanged("TypeList"); }
        }
    }
}
