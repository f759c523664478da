/*
 * Defines the goods line used by the take-order dialogs and a subclass that nests further lines
 * beneath it. OrderGoodsEntry is a flat set of notifying properties describing one item.
 * ExchangeGoods adds a child collection of OrderGoodsEntry, which gives a two-level tree of a
 * goods line and its detail lines. Every setter stores the value before calling OnPropertyChanged,
 * so a handler that reads the property back sees the new value.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs.Take
{
    public class OrderGoodsEntry : BaseModel
    {
        public string Icon 
        {
            get
            {
                return icon;
            }
            set 
            {
                icon = value;
                OnPropertyChanged("Icon");
            }
        }
        private string icon;

        /// <summary>
        /// Index and Price are stored as strings, so sorting or arithmetic on them needs the caller
        /// to parse them first.
        /// </summary>
        public string Index
        {
            get
            {
                return index;
            }
            set
            {
                index = value;
                OnPropertyChanged("Index");
            }
        }
        private string index;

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

        public string UpcCode
        {
            get
            {
                return upcCode;
            }
            set
            {
                upcCode = value;
                OnPropertyChanged("UpcCode");
            }
        }
        private string upcCode;

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }
        private string name;

        public string SkuName
        {
            get
            {
                return skuName;
            }
            set
            {
                skuName = value;
                OnPropertyChanged("SkuName");
            }
        }
        private string skuName;

        public string SkuId
        {
            get
            {
                return skuId;
            }
            set
            {
                skuId = value;
                OnPropertyChanged("SkuId");
            }
        }
        private string skuId;

        public string Price
        {
            get
            {
                return price;
            }
            set
            {
                price = value;
                OnPropertyChanged("Price");
            }
        }
        private string price;

        /// <summary>
        /// Qty is the only numeric property here. It starts at 0, and the setter accepts any int,
        /// negative values included.
        /// </summary>
        public int Qty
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
        private int qty;

        public bool Check
        {
            get
            {
                return check;
            }
            set
            {
                check = value;
                OnPropertyChanged("Check");
            }
        }
        private bool check;




        public bool IsVisBtn
        {
            get
            {
                return isVisBtn;
            }
            set
            {
                isVisBtn = value;
                OnPropertyChanged("IsVisBtn");
            }
        }
        /// <summary>
        /// isVisBtn defaults to true, so a new entry reports IsVisBtn as true until something sets
        /// it false. Every other field starts at its type default.
        /// </summary>
        private bool isVisBtn=true;
    }

    /// <summary>
    /// Inherits every OrderGoodsEntry property and adds ExchangeDetails. Because it is itself an
    /// OrderGoodsEntry, an ExchangeGoods instance can also be placed in an OrderGoodsEntry
    /// collection, including another entry's ExchangeDetails.
    /// </summary>
    public class ExchangeGoods : OrderGoodsEntry
    {
        /// <summary>
        /// Each ExchangeGoods gets its own empty list, so two instances never share detail entries
        /// unless the same list is assigned to both.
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
    }
}
