/*
 * A row in the template delete list: No and Name come from the service. IsCheck holds the user's
 * tick, and IsNotLine is set on the first row of each page.
 */
using K.Core.Models;

namespace K.CashierModule.ViewModels.Dialogs.SettingView
{
    public class TemlateInfo : BaseModel
    {
        public string No { get; set; }
        public string Name { get; set; }

        private bool isCheck;

        public bool IsCheck
        {
            get { return isCheck; }
            set { isCheck = value;OnPropertyChanged("IsCheck"); }
        }

        private bool isNotLine;

        public bool IsNotLine
        {
            get { return isNotLine; }
            set { isNotLine = value; OnPropertyChanged("IsNotLine"); }
        }


    }
}
