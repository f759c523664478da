/*
 * Holds one view name that raises a change notification whenever ViewName is assigned, so any
 * binding to it refreshes.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    public class TipsExModel : BaseModel
    {
        private string viewName;

        public string ViewName
        {
            get
            {
                return viewName;
            }
            set
            {
                viewName = value;
                OnPropertyChanged("ViewName");
            }
        }
    }
}
