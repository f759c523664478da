/*
 * Holds a discount dialog's state for one SaleItem: the original and discounted prices as
 * decimals, the rate as a string, and an error flag. Both prices start at 0 until assigned. This
 * model does not derive DisPrice from OrgPrice and DisRate, so the caller keeps the three in step.
 */
using K.CashierModule.Models;
using K.Core.Models;

namespace K.CashierModule.Models.CommonDialog.ModifySaleItem
{
    public class ModifySaleDisModel : BaseModel
    {
        private SaleItem _item;

        public SaleItem Item
        {
            get { return _item; }
            set { _item = value; OnPropertyChanged("Item"); }
        }

        private decimal _orgPrice;

        public decimal OrgPrice
        {
            get { return _orgPrice; }
            set { _orgPrice = value; OnPropertyChanged("OrgPrice"); }
        }

        private decimal _disPrice;

        public decimal DisPrice
        {
            get { return _disPrice; }
            set { _disPrice = value; OnPropertyChanged("DisPrice"); }
        }

        private string _disRate;

        public string DisRate
        {
            get { return _disRate; }
            set { _disRate = value; OnPropertyChanged("DisRate"); }
        }

        private bool _isError;

        public bool IsError
        {
            get { return _isError; }
            set { _isError = value; OnPropertyChanged("IsError"); }
        }
    }
}
