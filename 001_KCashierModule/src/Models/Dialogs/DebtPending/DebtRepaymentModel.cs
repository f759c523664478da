/*
 * Bindable state for a paged repayment list: one page of PaybackOrderModel rows, paging counters,
 * loading and empty flags, and text for order number, total outstanding and repayment amount.
 * Every setter stores its value and then calls OnPropertyChanged with the property name, even when
 * the value is unchanged. Nothing here is computed, so whoever loads the rows must keep CurPage,
 * TotalPage and PageSize consistent and set IsNotData and ShowLoading. Amounts are strings, so any
 * arithmetic has to parse them first.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs.DebtPending
{
    public class DebtRepaymentModel : BaseModel
    {
        private ObservableCollection<PaybackOrderModel> _paybackOrderList;

        public ObservableCollection<PaybackOrderModel> PaybackOrderList
        {
            get { return _paybackOrderList; }
            set { _paybackOrderList = value; OnPropertyChanged("PaybackOrderList"); }
        }

        private int _fontSize32_28;

        public int FontSize32_28
        {
            get { return _fontSize32_28; }
            set { _fontSize32_28 = value; OnPropertyChanged("FontSize32_28"); }
        }

        /// <summary>
        /// Starts at 10 rows per page; changing it neither recomputes TotalPage nor reloads
        /// PaybackOrderList.
        /// </summary>
        private int _pageSize = 10;

        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; OnPropertyChanged("PageSize"); }
        }

        private string _vipCardNo;

        public string VipCardNo
        {
            get { return _vipCardNo; }
            set { _vipCardNo = value; OnPropertyChanged("VipCardNo"); }
        }

        /// <summary>
        /// Starts at 1, so a fresh model points at the first page; nothing here keeps it at or
        /// above 1 or at or below TotalPage.
        /// </summary>
        private int _curPage = 1;

        public int CurPage
        {
            get { return _curPage; }
            set { _curPage = value; OnPropertyChanged("CurPage"); }
        }

        /// <summary>
        /// Stays 0 until the loader sets it, so a fresh model reports page 1 of 0.
        /// </summary>
        private int _totalPage;

        public int TotalPage
        {
            get { return _totalPage; }
            set { _totalPage = value; OnPropertyChanged("TotalPage"); }
        }

        private bool _showLoading;

        public bool ShowLoading
        {
            get { return _showLoading; }
            set { _showLoading = value; OnPropertyChanged("ShowLoading"); }
        }

        private bool _isNotData;

        public bool IsNotData
        {
            get { return _isNotData; }
            set { _isNotData = value; OnPropertyChanged("IsNotData"); }
        }

        private string _orderNumber;

        public string OrderNumber
        {
            get { return _orderNumber; }
            set { _orderNumber = value; OnPropertyChanged("OrderNumber"); }
        }

        private string _totalOutstanding;

        public string TotalOutstanding
        {
            get { return _totalOutstanding; }
            set { _totalOutstanding = value; OnPropertyChanged("TotalOutstanding"); }
        }

        private string _repaymentAmount;

        public string RepaymentAmount
        {
            get { return _repaymentAmount; }
            set { _repaymentAmount = value; OnPropertyChanged("RepaymentAmount"); }
        }
    }
}
