/*
 * Holds a countdown value, starting at 5, that raises a change notice on every set.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    public class RechargeLoadingModel : BaseModel
    {
        private int second = 5;
        public int Second
        {
            get { return second; }
            set
            {
                second = value;
                OnPropertyChanged("Second");
            }
        }
    }
}
