/*
 * Holds the list of ExchangeTypeData entries. TypeList starts as null, so readers must check it
 * before use.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models
{
    public class ExchangeTypeModel : BaseModel
    {
        private ObservableCollection<ExchangeTypeData> _typeList;

        public ObservableCollection<ExchangeTypeData> TypeList
        {
            get { return _typeList; }
            set { _typeList = value; OnPropertyChanged("TypeList"); }
        }
    }
}
