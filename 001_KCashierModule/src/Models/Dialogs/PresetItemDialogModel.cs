/*
 * Holds the state of a dialog for picking preset items: the query type choices and the chosen
 * type, the query text, the result list with its current selection, paging counters, a loading
 * flag and a tip area with text, icon and button text. Each setter stores its value and calls
 * OnPropertyChanged with the property name, even when the value is unchanged, so every assignment
 * produces a notification. The model does no querying or validation itself, so whoever fills it
 * must keep the fields consistent.
 */
using K.CashierModule.Models;
using K.Core.Models;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs
{
    public class PresetItemDialogModel : BaseModel
    {
        /// <summary>
        /// Starts as an empty collection, so binding to it never sees null. SelectQueryType holds a
        /// plain string, and nothing here ties it to an entry of this list.
        /// </summary>
        private ObservableCollection<ComBoBoxEntity> _queryTypeList = new ObservableCollection<ComBoBoxEntity>();

        public ObservableCollection<ComBoBoxEntity> QueryTypeList
        {
            get { return _queryTypeList; }
            set { _queryTypeList = value; OnPropertyChanged("QueryTypeList"); }
        }

        private string _selectQueryType;

        public string SelectQueryType
        {
            get { return _selectQueryType; }
            set { _selectQueryType = value; OnPropertyChanged("SelectQueryType"); }
        }

        private bool _hasPreItemChanged;

        public bool HasPreItemChanged
        {
            get { return _hasPreItemChanged; }
            set { _hasPreItemChanged = value; OnPropertyChanged("HasPreItemChanged"); }
        }

        private string _txt;

        public string Txt
        {
            get { return _txt; }
            set { _txt = value; OnPropertyChanged("Txt"); }
        }

        private bool _showLoading;

        public bool ShowLoading
        {
            get { return _showLoading; }
            set { _showLoading = value; OnPropertyChanged("ShowLoading"); }
        }

        private string _inClsNo;

        public string InClsNo
        {
            get { return _inClsNo; }
            set { _inClsNo = value; OnPropertyChanged("InClsNo"); }
        }

        /// <summary>
        /// Starts empty, and as an ObservableCollection it reports additions and removals itself.
        /// The setter only notifies when the whole collection is replaced.
        /// </summary>
        private ObservableCollection<QueryItem> _items = new ObservableCollection<QueryItem>();

        public ObservableCollection<QueryItem> Items
        {
            get { return _items; }
            set { _items = value; OnPropertyChanged("Items"); }
        }

        /// <summary>
        /// A List raises no events when its contents change, so items added to it in place produce
        /// no notification. Only assigning a new list through the setter does.
        /// </summary>
        private List<QueryItemClsModel> _clsItems = new List<QueryItemClsModel>();

        public List<QueryItemClsModel> ClsItems
        {
            get { return _clsItems; }
            set { _clsItems = value; OnPropertyChanged("ClsItems"); }
        }

        /// <summary>
        /// Null until something is selected, and nothing requires it to be a member of Items.
        /// </summary>
        private QueryItem _item;

        public QueryItem Item
        {
            get { return _item; }
            set { _item = value; OnPropertyChanged("Item"); }
        }

        private bool _isShowPage;

        public bool IsShowPage
        {
            get { return _isShowPage; }
            set { _isShowPage = value; OnPropertyChanged("IsShowPage"); }
        }

        /// <summary>
        /// CurrentPage and TotalPage both start at zero and are not checked against each other, so
        /// CurrentPage can exceed TotalPage unless the caller keeps them in range.
        /// </summary>
        private int _currentPage;

        public int CurrentPage
        {
            get { return _currentPage; }
            set { _currentPage = value; OnPropertyChanged("CurrentPage"); }
        }

        private int _totalPage;

        public int TotalPage
        {
            get { return _totalPage; }
            set { _totalPage = value; OnPropertyChanged("TotalPage"); }
        }

        private string _tipTxt;

        public string TipTxt
        {
            get { return _tipTxt; }
            set { _tipTxt = value; OnPropertyChanged("TipTxt"); }
        }

        private string _icon;

        public string Icon
        {
            get { return _icon; }
            set { _icon = value; OnPropertyChanged("Icon"); }
        }

        /// <summary>
        /// ShowTip is only a flag: setting TipTxt or Icon does not set it, so a caller must set
        /// ShowTip separately to show the tip.
        /// </summary>
        private bool _showTip;

        public bool ShowTip
        {
            get { return _showTip; }
            set { _showTip = value; OnPropertyChanged("ShowTip"); }
        }

        private string _btnText;

        public string BtnText
        {
            get { return _btnText; }
            set { _btnText = value; OnPropertyChanged("BtnText"); }
        }

        private bool _isStockWait;

        public bool IsStockWait
        {
            get { return _isStockWait; }
            set { _isStockWait = value; OnPropertyChanged("IsStockWait"); }
        }

        private string _title;

        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged("Title"); }
        }

        private bool _hideQueryTypeList;

        public bool HideQueryTypeList
        {
            get { return _hideQueryTypeList; }
            set { _hideQueryTypeList = value; OnPropertyChanged("HideQueryTypeList"); }
        }

        private double _itemWidth;

        public double ItemWidth
        {
            get { return _itemWidth; }
            set { _itemWidth = value; OnPropertyChanged("ItemWidth"); }
        }

        private bool _showUnit;

        public bool ShowUnit
        {
            get { return _showUnit; }
            set { _showUnit = value; OnPropertyChanged("ShowUnit"); }
        }
    }
}
