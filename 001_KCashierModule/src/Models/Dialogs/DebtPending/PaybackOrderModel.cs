/*
 * One row of DebtRepaymentModel.PaybackOrderList, with every field, including Index and the three
 * amounts, held as display text. Each setter stores the value and calls OnPropertyChanged with the
 * property name. Nothing here ties AccountsReceived and AccountsOutstanding to AccountsReceivable;
 * any such relation comes from whoever fills the row.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs.DebtPending
{
    public class PaybackOrderModel : BaseModel
    {
        /// <summary>
        /// A string, so an ordinary string comparison puts "10" before "2".
        /// </summary>
        private string _index;

        public string Index
        {
            get { return _index; }
            set { _index = value; OnPropertyChanged("Index"); }
        }

        private string _date;

        public string Date
        {
            get { return _date; }
            set { _date = value; OnPropertyChanged("Date"); }
        }

        private string _smallTicketNo;

        public string SmallTicketNo
        {
            get { return _smallTicketNo; }
            set { _smallTicketNo = value; OnPropertyChanged("SmallTicketNo"); }
        }

        private string _accountsReceivable;

        public string AccountsReceivable
        {
            get { return _accountsReceivable; }
            set { _accountsReceivable = value; OnPropertyChanged("AccountsReceivable"); }
        }

        private string _accountsReceived;

        public string AccountsReceived
        {
            get { return _accountsReceived; }
            set { _accountsReceived = value; OnPropertyChanged("AccountsReceived"); }
        }

        private string _accountsOutstanding;

        public string AccountsOutstanding
        {
            get { return _accountsOutstanding; }
            set { _accountsOutstanding = value; OnPropertyChanged("AccountsOutstanding"); }
        }
    }
}
