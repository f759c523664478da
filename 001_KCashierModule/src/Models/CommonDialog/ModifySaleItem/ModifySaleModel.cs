/*
 * Holds the SaleItem being modified and a tip text; each setter stores the value and then raises
 * OnPropertyChanged with the property's name.
 */
using K.CashierModule.Models;
using K.Core.Models;

namespace K.CashierModule.Models.CommonDialog.ModifySaleItem
{
    public class ModifySaleModel : BaseModel
    {
        private SaleItem _item;

        public SaleItem Item
        {
            get { return _item; }
            set { _item = value; OnPropertyChanged("Item"); }
        }

        private string _tipTxt;

        public string TipTxt
        {
            get { return _tipTxt; }
            set { _tipTxt = value; OnPropertyChanged("TipTxt"); }
        }
    }
}
