/*
 * Backs a currency choice with four values: a currency code, the list to pick from, the chosen
 * CurrencyInfo and its position. These four properties are independent. Changing SelectedCurrency,
 * Current_CurrencyIndex or Currency_no leaves the other two as they were, so code that changes one
 * has to set the others itself.
 */
using K.Core.Models;
using K.Model.Responses;
using System.Collections.Generic;

namespace K.CashierModule.Models.CommonDialog.Pay
{
    /// <summary>
    /// 找零币种选择数据模型
    /// </summary>
    public class CurrencySelectModel : BaseModel
    {
        private string _currency_no;

        /// <summary>
        /// 当前币种编码
        /// </summary>
        public string Currency_no
        {
            get { return _currency_no; }
            set { _currency_no = value; OnPropertyChanged("Currency_no"); }
        }

        /// <summary>
        /// Starts as an empty list rather than null. List&lt;T&gt; does not report changes, so
        /// adding or removing items raises no notification. Only assigning a new list through the
        /// setter announces a change.
        /// </summary>
        private List<CurrencyInfo> _currencyList = new List<CurrencyInfo>();

        /// <summary>
        /// 币种列表
        /// </summary>
        public List<CurrencyInfo> CurrencyList
        {
            get { return _currencyList; }
            set { _currencyList = value; OnPropertyChanged("CurrencyList"); }
        }

        private CurrencyInfo _selectedCurrency;

        /// <summary>
        /// 选中的币种
        /// </summary>
        public CurrencyInfo SelectedCurrency
        {
            get { return _selectedCurrency; }
            set { _selectedCurrency = value; OnPropertyChanged("SelectedCurrency"); }
        }

        private int _current_CurrencyIndex;

        /// <summary>
        /// 选中币种的序号
        /// </summary>
        public int Current_CurrencyIndex
        {
            get { return _current_CurrencyIndex; }
            set { _current_CurrencyIndex = value; OnPropertyChanged("Current_CurrencyIndex"); }
        }
    }
}
