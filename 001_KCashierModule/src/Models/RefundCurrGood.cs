/*
 * One goods line selected for refund, carrying the original quantity, price and amount alongside
 * the refund values, all as strings. Qty, Price, Amt and Reason read and write the lower-case
 * auto-properties, so writing through the PascalCase name calls OnPropertyChanged while writing
 * the lower-case name changes the same value silently.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class RefundCurrGood : BaseModel
    {
        public string line_id { get; set; }
        public string item_id { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public string unit { get; set; }
        public string spec { get; set; }
        public string org_qty { get; set; }
        public string org_price { get; set; }
        public string org_amt { get; set; }
        public string is_item_gift { get; set; }
        public string qty { get; set; }
        public string Qty
        {
            get { return qty; }
            set { qty = value; OnPropertyChanged("Qty"); }
        }
        public string price { get; set; }
        public string Price
        {
            get { return price; }
            set { price = value; OnPropertyChanged("Price"); }
        }
        public string amt { get; set; }
        public string Amt
        {
            get { return amt; }
            set { amt = value; OnPropertyChanged("Amt"); }
        }
        public string reason { get; set; }
        public string Reason
        {
            get { return reason; }
            set { reason = value; OnPropertyChanged("Reason"); }
        }
        /// <summary>
        /// Unlike the other pairs, this value has a private backing field, so it can only be set
        /// through Is_default_max_qty, which always notifies.
        /// </summary>
        private string is_default_max_qty;
        public string Is_default_max_qty
        {
            get { return is_default_max_qty; }
            set { is_default_max_qty = value; OnPropertyChanged("Is_default_max_qty"); }
        }
    }
}
