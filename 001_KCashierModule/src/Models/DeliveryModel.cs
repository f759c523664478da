/*
 * Holds delivery-related state: an enabled flag, a text, a code, a loading flag and a collection
 * of Warehouse entries. Nothing here links the enabled flag to the list or to the code.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models
{
    public class DeliveryModel : BaseModel
    {
        private bool _isDeliveryEnabled;

        public bool IsDeliveryEnabled
        {
            get { return _isDeliveryEnabled; }
            set { _isDeliveryEnabled = value; OnPropertyChanged("IsDeliveryEnabled"); }
        }

        private string _txt;

        public string Txt
        {
            get { return _txt; }
            set { _txt = value; OnPropertyChanged("Txt"); }
        }

        private string _code;

        public string Code
        {
            get { return _code; }
            set { _code = value; OnPropertyChanged("Code"); }
        }

        private bool _showLoading;

        public bool ShowLoading
        {
            get { return _showLoading; }
            set { _showLoading = value; OnPropertyChanged("ShowLoading"); }
        }

        /// <summary>
        /// Null until assigned. Item changes raise the collection's own events. This property's
        /// notification fires only when a new collection replaces the old one.
        /// </summary>
        private ObservableCollection<Warehouse> _warehouseList;

        public ObservableCollection<Warehouse> WarehouseList
        {
            get { return _warehouseList; }
            set { _warehouseList = value; OnPropertyChanged("WarehouseList"); }
        }
    }
}
