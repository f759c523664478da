/*
 * Bindable state for editing an item's details: code, number, name, unit, specs, supplier,
 * merchant and class, plus salesperson entry through a paged ListSaleMan of Saleman entries, a
 * typed operator, a typed price and an error message. Every setter stores its value and calls
 * OnPropertyChanged with the property name. Paging values and IsShowPage are plain fields, so the
 * owner fills ListSaleMan, sets CurrentItem and keeps page numbers in range. InputOper and
 * InputPrice hold raw text; validation and number parsing happen outside, with ErrorMsg as the
 * place to report failures.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs
{
    public class ModifyItemModel : BaseModel
    {
        /// <summary>
        /// The property is lower-case code and OnPropertyChanged gets "code", so bindings must use
        /// that spelling; it is separate from No.
        /// </summary>
        private string _code;

        public string code
        {
            get { return _code; }
            set { _code = value; OnPropertyChanged("code"); }
        }

        private string _no;

        public string No
        {
            get { return _no; }
            set { _no = value; OnPropertyChanged("No"); }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private string _unit;

        public string Unit
        {
            get { return _unit; }
            set { _unit = value; OnPropertyChanged("Unit"); }
        }

        private string _specs;

        public string Specs
        {
            get { return _specs; }
            set { _specs = value; OnPropertyChanged("Specs"); }
        }

        private string _supplier;

        public string Supplier
        {
            get { return _supplier; }
            set { _supplier = value; OnPropertyChanged("Supplier"); }
        }

        private string _merchantName;

        public string MerchantName
        {
            get { return _merchantName; }
            set { _merchantName = value; OnPropertyChanged("MerchantName"); }
        }

        private string _clsNo;

        public string ClsNo
        {
            get { return _clsNo; }
            set { _clsNo = value; OnPropertyChanged("ClsNo"); }
        }

        private string _clsName;

        public string ClsName
        {
            get { return _clsName; }
            set { _clsName = value; OnPropertyChanged("ClsName"); }
        }

        private string _saleNo;

        public string SaleNo
        {
            get { return _saleNo; }
            set { _saleNo = value; OnPropertyChanged("SaleNo"); }
        }

        /// <summary>
        /// A string, not a bool; the class does not decide which text allows salesperson entry, so
        /// callers compare it themselves.
        /// </summary>
        private string _canInputSaleman;

        public string CanInputSaleman
        {
            get { return _canInputSaleman; }
            set { _canInputSaleman = value; OnPropertyChanged("CanInputSaleman"); }
        }

        /// <summary>
        /// Starts null, so a collection must be assigned before anything calls Add on it.
        /// </summary>
        private ObservableCollection<Saleman> _listSaleMan;

        public ObservableCollection<Saleman> ListSaleMan
        {
            get { return _listSaleMan; }
            set { _listSaleMan = value; OnPropertyChanged("ListSaleMan"); }
        }

        /// <summary>
        /// PageSize, CurPage and TotalPage all start at 0; a page size of 0 must be set to
        /// something positive before page counts are computed from it.
        /// </summary>
        private int _pageSize;

        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; OnPropertyChanged("PageSize"); }
        }

        private int _curPage;

        public int CurPage
        {
            get { return _curPage; }
            set { _curPage = value; OnPropertyChanged("CurPage"); }
        }

        private int _totalPage;

        public int TotalPage
        {
            get { return _totalPage; }
            set { _totalPage = value; OnPropertyChanged("TotalPage"); }
        }

        /// <summary>
        /// Not checked to belong to ListSaleMan; replacing the list leaves the old selection in
        /// place until the owner resets it.
        /// </summary>
        private Saleman _currentItem;

        public Saleman CurrentItem
        {
            get { return _currentItem; }
            set { _currentItem = value; OnPropertyChanged("CurrentItem"); }
        }

        private string _inputOper;

        public string InputOper
        {
            get { return _inputOper; }
            set { _inputOper = value; OnPropertyChanged("InputOper"); }
        }

        private string _errorMsg;

        public string ErrorMsg
        {
            get { return _errorMsg; }
            set { _errorMsg = value; OnPropertyChanged("ErrorMsg"); }
        }

        private bool _isShowPage;

        public bool IsShowPage
        {
            get { return _isShowPage; }
            set { _isShowPage = value; OnPropertyChanged("IsShowPage"); }
        }

        private string _inputPrice;

        public string InputPrice
        {
            get { return _inputPrice; }
            set { _inputPrice = value; OnPropertyChanged("InputPrice"); }
        }
    }
}
