/*
 * Wraps one bindable list of OrderGoodsEntry items. The list starts empty, and assigning a new
 * list through the setter raises a notification for ExchangeDetails.
 */
using K.Controls.Controls.Helper;
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs.Take
{
    public class OrderExchageSearchModel : BaseModel
    {

        public ObservableCollection<OrderGoodsEntry> ExchangeDetails
        {
            get
            {
                return exchangeDetails;
            }
            set
            {
                exchangeDetails = value;
                OnPropertyChanged("ExchangeDetails");
            }
        }
        private ObservableCollection<OrderGoodsEntry> exchangeDetails = new ObservableCollection<OrderGoodsEntry>();


    }
}
