/*
 * Holds the bindable state of an exchange-detail view: a list of goods entries, a total, a minimum
 * and a maximum total, an item id and a quantity. Each setter stores the value and then calls
 * OnPropertyChanged with the property's own name. That string has to stay equal to the property
 * name if the property is renamed.
 */
using K.Controls.Controls.Helper;
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs.Take
{
    public class OrderExchageDetailModel : BaseModel
    {
        /// <summary>
        /// The list starts empty rather than null. Replacing it through the setter raises a
        /// notification, while adding or removing items raises only the collection's own change
        /// events.
        /// </summary>
        private ObservableCollection<OrderGoodsEntry> exchangeDetails = new ObservableCollection<OrderGoodsEntry>();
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

        public string TotalPrice
        {
            get 
            {
                return totalPrice;
            }
            set 
            {
                totalPrice = value;
                OnPropertyChanged("TotalPrice");
            }
        }
        private string totalPrice;

        
        /// <summary>
        /// MinTotalPrice and MaxTotalPrice are plain strings with no check between them or against
        /// TotalPrice.
        /// </summary>
        public string MinTotalPrice
        {
            get
            {
                return minTotalPrice;
            }
            set
            {
                minTotalPrice = value;
                OnPropertyChanged("MinTotalPrice");
            }
        }

        public string MaxTotalPrice
        {
            get
            {
                return maxTotalPrice;
            }
            set
            {
                maxTotalPrice = value;
                OnPropertyChanged("MaxTotalPrice");
            }
        }


        private string minTotalPrice;
        private string maxTotalPrice;



        public string ItemId
        {
            get
            {
                return itemId;
            }
            set
            {
                itemId = value;
                OnPropertyChanged("ItemId");
            }
        }
        private string itemId;


        /// <summary>
        /// The quantity is kept as text here, while OrderGoodsEntry.Qty is an int, so any
        /// conversion between the two is left to the caller.
        /// </summary>
        public string Qty
        {
            get
            {
                return qty;
            }
            set
            {
                qty = value;
                OnPropertyChanged("Qty");
            }
        }

        private string qty;
    }
}
