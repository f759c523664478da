using K.Core.Models;
using System.Windows;

namespace K.CashierModule.Models.Dialogs.ExChangeGoods
{
    /// <summary>
    /// Outgoing goods line, with Item_type defaulting to "1". Every numeric field is a string.
    /// </summary>
    public class CashOutGoodsInfo : BaseModel
    {

        private string item_type = "1";
        public string Item_type
        {
            get { return item_type; }
            set
            {
                item_type = value;
                this.OnPropertyChanged("Item_type");
            }
        }
        private string item_code;
        public string Item_code
        {
            get { return item_code; }
            set
            {
                item_code = value;
                this.OnPropertyChanged("Item_code");
            }
        }
        private string name;
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                this.OnPropertyChanged("Name");
            }
        }
        private string item_no;
        public string Item_no
        {
            get { return item_no; }
            set
            {
                item_no = value;
                this.OnPropertyChanged("Item_no");
            }
        }
        private string price;
        public string Price
        {
            get { return price; }
            set
            {
                price = value;
                this.OnPropertyChanged("Price");
            }
        }
        private string factor_qty;
        public string Factor_qty
        {
            get { return factor_qty; }
            set
            {
                factor_qty = value;
                this.OnPropertyChanged("Factor_qty");
            }
        }
        private string qty;
        public string Qty
        {
            get { return qty; }
            set
            {
                qty = value;
                this.OnPropertyChanged("Qty");
            }
        }
        private string amt;
        public string Amt
        {
            get { return amt; }
            set
            {
                amt = value;
                this.OnPropertyChanged("Amt");
            }
        }
    }
}
