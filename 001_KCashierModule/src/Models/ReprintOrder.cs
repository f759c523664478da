/*
 * One row of the reprint order list: a row label, order id, date, amount, member number and key
 * text, all kept as strings with change notification. Row and Date are strings, so any numbering
 * or date formatting is done before they are set, and ordering by them would compare text.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class ReprintOrder : BaseModel
    {
        private string _row;

        public string Row
        {
            get { return _row; }
            set { _row = value; OnPropertyChanged("Row"); }
        }

        private string _orderId;

        public string OrderId
        {
            get { return _orderId; }
            set { _orderId = value; OnPropertyChanged("OrderId"); }
        }

        private string _date;

        public string Date
        {
            get { return _date; }
            set { _date = value; OnPropertyChanged("Date"); }
        }

        private string _amt;

        public string Amt
        {
            get { return _amt; }
            set { _amt = value; OnPropertyChanged("Amt"); }
        }

        private string _vipNo;

        public string VipNo
        {
            get { return _vipNo; }
            set { _vipNo = value; OnPropertyChanged("VipNo"); }
        }

        private string _keyText;

        public string KeyText
        {
            get { return _keyText; }
            set { _keyText = value; OnPropertyChanged("KeyText"); }
        }
    }
}
