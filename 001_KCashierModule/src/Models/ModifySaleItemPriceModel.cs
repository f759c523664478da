/*
 * Bindable state for editing a sale item's price: the unit price and the amount as text, the
 * quantity as a decimal, an error tip and the item being changed. Nothing here keeps price, amount
 * and quantity consistent with each other; that is left to callers.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class ModifySaleItemPriceModel : BaseModel
    {
        private string price;

        public string Price
        {
            get { return price; }
            // Strips every minus sign, so -9.5 is stored as 9.5; Amt below does the same.
            set {
                //输入框输入价格只能为正数，不为正数默认为正数 (date:2017-08-10 
                if (!string.IsNullOrEmpty(value) && value.Contains("-")) value = value.Replace("-", "");
                price = value; OnPropertyChanged("Price"); }
        }

        private string amt;

        public string Amt
        {
            get { return amt; }
            set {
                //输入框输入金额只能为正数，不为正数默认为正数 (date:2017-08-10 
                if (!string.IsNullOrEmpty(value) && value.Contains("-")) value = value.Replace("-", "");
                amt = value; OnPropertyChanged("Amt"); }
        }

        /// <summary>
        /// The quantity is a decimal, unlike the text price and amount, so it needs no parsing when
        /// used in calculations.
        /// </summary>
        private decimal qty;

        public decimal Qty
        {
            get { return qty; }
            set { qty = value; OnPropertyChanged("Qty"); }
        }

        /// <summary>
        /// 是否显示错误提示
        /// </summary>
        private bool isTip;

        public bool IsTip
        {
            get { return isTip; }
            set { isTip = value; OnPropertyChanged("IsTip"); }
        }

        private string tipMsg;
        /// <summary>
        /// 错误提示
        /// </summary>
        public string TipMsg
        {
            get { return tipMsg; }
            set { tipMsg = value; OnPropertyChanged("TipMsg"); }
        }

        /// <summary>
        /// 当前修改的商品
        /// </summary>
        public SaleItem Item { get; set; }



    }
}
