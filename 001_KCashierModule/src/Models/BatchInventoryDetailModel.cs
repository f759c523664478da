/*
 * Holds the display state of one screen as change-notifying properties on BaseModel. These include
 * weight and tare text, order, batch and device text, the sale item list with its totals, and
 * flags for loading, messages and edit mode. Each setter stores its value and calls
 * OnPropertyChanged with its own property name. There is no equality check, so assigning an
 * unchanged value still notifies. No property is computed from another, so callers keep related
 * values, such as the item list and its totals, in step.
 */
using K.Core.Common;
using K.Core.Models;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace K.CashierModule.Models
{
    public class BatchInventoryDetailModel : BaseModel
    {
        private string _currentdateTime;

        /// <summary>
        /// The name passed to OnPropertyChanged is a string literal, so renaming a property means
        /// changing that string by hand as well.
        /// </summary>
        public string CurrentdateTime
        {
            get { return _currentdateTime; }
            set { _currentdateTime = value; OnPropertyChanged("CurrentdateTime"); }
        }

        private SolidColorBrush _stableBg;

        /// <summary>
        /// The brush is replaced whole through this setter. Changing its Color in place does not
        /// pass through here.
        /// </summary>
        public SolidColorBrush StableBg
        {
            get { return _stableBg; }
            set { _stableBg = value; OnPropertyChanged("StableBg"); }
        }

        private string _weight;

        /// <summary>
        /// Weight and TareWeight are held as text, so any number formatting happens before
        /// assignment.
        /// </summary>
        public string Weight
        {
            get { return _weight; }
            set { _weight = value; OnPropertyChanged("Weight"); }
        }

        private string _tareWeight;

        public string TareWeight
        {
            get { return _tareWeight; }
            set { _tareWeight = value; OnPropertyChanged("TareWeight"); }
        }

        private string _onlineIcon;

        public string OnlineIcon
        {
            get { return _onlineIcon; }
            set { _onlineIcon = value; OnPropertyChanged("OnlineIcon"); }
        }

        private string _orderNo;

        public string OrderNo
        {
            get { return _orderNo; }
            set { _orderNo = value; OnPropertyChanged("OrderNo"); }
        }

        private string _batch_no;

        public string Batch_no
        {
            get { return _batch_no; }
            set { _batch_no = value; OnPropertyChanged("Batch_no"); }
        }

        private string _range_name;

        public string Range_name
        {
            get { return _range_name; }
            set { _range_name = value; OnPropertyChanged("Range_name"); }
        }

        private string _brh_info;

        public string Brh_info
        {
            get { return _brh_info; }
            set { _brh_info = value; OnPropertyChanged("Brh_info"); }
        }

        private string _oper_info;

        public string Oper_info
        {
            get { return _oper_info; }
            set { _oper_info = value; OnPropertyChanged("Oper_info"); }
        }

        private string _pos_no;

        public string Pos_no
        {
            get { return _pos_no; }
            set { _pos_no = value; OnPropertyChanged("Pos_no"); }
        }

        private string _mac_no;

        public string Mac_no
        {
            get { return _mac_no; }
            set { _mac_no = value; OnPropertyChanged("Mac_no"); }
        }

        private string _state;

        public string State
        {
            get { return _state; }
            set { _state = value; OnPropertyChanged("State"); }
        }

        private Visibility _showQueryItem;

        /// <summary>
        /// There is no initializer, so this starts as Visibility.Visible, the enum's zero value,
        /// unlike ShowLoading further down.
        /// </summary>
        public Visibility ShowQueryItem
        {
            get { return _showQueryItem; }
            set { _showQueryItem = value; OnPropertyChanged("ShowQueryItem"); }
        }

        private bool _isShowWeight;

        public bool IsShowWeight
        {
            get { return _isShowWeight; }
            set { _isShowWeight = value; OnPropertyChanged("IsShowWeight"); }
        }

        /// <summary>
        /// Starts as an empty collection, so it is not null unless null is assigned. Items added or
        /// removed go through the collection, not this setter.
        /// </summary>
        private ObservableCollection<SaleItem> _saleItemList = new ObservableCollection<SaleItem>();

        public ObservableCollection<SaleItem> SaleItemList
        {
            get { return _saleItemList; }
            set { _saleItemList = value; OnPropertyChanged("SaleItemList"); }
        }

        private string _total_qty;

        /// <summary>
        /// Total_qty and Total_amount are plain text and are not computed from SaleItemList.
        /// </summary>
        public string Total_qty
        {
            get { return _total_qty; }
            set { _total_qty = value; OnPropertyChanged("Total_qty"); }
        }

        private string _total_amount;

        public string Total_amount
        {
            get { return _total_amount; }
            set { _total_amount = value; OnPropertyChanged("Total_amount"); }
        }

        private string _currentDate;

        /// <summary>
        /// CurrentDate and CurrentdateTime are separate properties with separate notifications.
        /// </summary>
        public string CurrentDate
        {
            get { return _currentDate; }
            set { _currentDate = value; OnPropertyChanged("CurrentDate"); }
        }

        private string _enterBackBrush;

        public string EnterBackBrush
        {
            get { return _enterBackBrush; }
            set { _enterBackBrush = value; OnPropertyChanged("EnterBackBrush"); }
        }

        private string _enterForBrush;

        public string EnterForBrush
        {
            get { return _enterForBrush; }
            set { _enterForBrush = value; OnPropertyChanged("EnterForBrush"); }
        }

        private string _btnText;

        public string BtnText
        {
            get { return _btnText; }
            set { _btnText = value; OnPropertyChanged("BtnText"); }
        }

        private bool _isQueryEditMode;

        public bool IsQueryEditMode
        {
            get { return _isQueryEditMode; }
            set { _isQueryEditMode = value; OnPropertyChanged("IsQueryEditMode"); }
        }

        /// <summary>
        /// Starts as Hidden, which keeps the element's layout space, whereas Collapsed would not.
        /// </summary>
        private Visibility _showLoading = Visibility.Hidden;

        public Visibility ShowLoading
        {
            get { return _showLoading; }
            set { _showLoading = value; OnPropertyChanged("ShowLoading"); }
        }

        private Action _getFocusedAction;

        /// <summary>
        /// The model only stores the delegate; setting it does not invoke it.
        /// </summary>
        public Action GetFocusedAction
        {
            get { return _getFocusedAction; }
            set { _getFocusedAction = value; OnPropertyChanged("GetFocusedAction"); }
        }

        private bool _summiteSuccess;

        public bool SummiteSuccess
        {
            get { return _summiteSuccess; }
            set { _summiteSuccess = value; OnPropertyChanged("SummiteSuccess"); }
        }

        private string _message;

        public string Message
        {
            get { return _message; }
            set { _message = value; OnPropertyChanged("Message"); }
        }

        private bool _isShow;

        public bool IsShow
        {
            get { return _isShow; }
            set { _isShow = value; OnPropertyChanged("IsShow"); }
        }

        private IconTypes _iconType;

        /// <summary>
        /// Starts at the zero value of IconTypes until it is set.
        /// </summary>
        public IconTypes IconType
        {
            get { return _iconType; }
            set { _iconType = value; OnPropertyChanged("IconType"); }
        }
    }
}
