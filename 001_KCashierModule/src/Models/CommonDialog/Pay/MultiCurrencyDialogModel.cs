/*
 * Extends the shared payment state with a paged list of CurrencyModel entries and a current item
 * and index. It also holds page counters, tip text, an Enter-enabled flag and the paid amount. The
 * paging values are plain ints that this model neither computes nor checks. Nothing here keeps
 * CurrentPage, TotalPage and PageSize consistent with ListCurrency.
 */
using K.CashierModule.Models.Dialogs;
using K.Core.Models;
using K.Model.Responses;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.CommonDialog.Pay
{
    public class MultiCurrencyDialogModel : BasePayModel
    {
        private int _currentIndex;

        public int CurrentIndex
        {
            get { return _currentIndex; }
            set { _currentIndex = value; OnPropertyChanged("CurrentIndex"); }
        }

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

        /// <summary>
        /// CurrentItem and CurrentIndex are separate, and assigning one leaves the other unchanged.
        /// </summary>
        private CurrencyModel _currentItem;

        public CurrencyModel CurrentItem
        {
            get { return _currentItem; }
            set { _currentItem = value; OnPropertyChanged("CurrentItem"); }
        }

        /// <summary>
        /// Starts null. Adding or removing items raises the collection's own change events. This
        /// property's notification fires only when a whole new collection is assigned.
        /// </summary>
        private ObservableCollection<CurrencyModel> _listCurrency;

        public ObservableCollection<CurrencyModel> ListCurrency
        {
            get { return _listCurrency; }
            set { _listCurrency = value; OnPropertyChanged("ListCurrency"); }
        }

        /// <summary>
        /// PageSize stays 0 until assigned.
        /// </summary>
        private int _pageSize;

        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; OnPropertyChanged("PageSize"); }
        }

        private string _tipTxt;

        public string TipTxt
        {
            get { return _tipTxt; }
            set { _tipTxt = value; OnPropertyChanged("TipTxt"); }
        }

        private bool _isEnterEnabled;

        public bool IsEnterEnabled
        {
            get { return _isEnterEnabled; }
            set { _isEnterEnabled = value; OnPropertyChanged("IsEnterEnabled"); }
        }

        private string _paidAmount;

        public string PaidAmount
        {
            get { return _paidAmount; }
            set { _paidAmount = value; OnPropertyChanged("PaidAmount"); }
        }

    }
}
