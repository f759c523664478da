/*
 * Holds the currencies to pick from, the picked CurrencyInfo and the default currency's name.
 * CurrencyList is a plain List, so adding or removing entries raises no notification; only
 * assigning a new list through the setter calls OnPropertyChanged. Cur_info is not checked to be
 * in CurrencyList.
 */
using K.Core.Models;
using K.Model.Responses;
using System.Collections.Generic;

namespace K.CashierModule.Models.Dialogs
{
    public class MultiCurrencyChangeModel : BaseModel
    {
        private List<CurrencyInfo> _currencyList;

        public List<CurrencyInfo> CurrencyList
        {
            get { return _currencyList; }
            set { _currencyList = value; OnPropertyChanged("CurrencyList"); }
        }

        private CurrencyInfo _cur_info;

        public CurrencyInfo Cur_info
        {
            get { return _cur_info; }
            set { _cur_info = value; OnPropertyChanged("Cur_info"); }
        }

        private string _default_currency_name;

        public string Default_currency_name
        {
            get { return _default_currency_name; }
            set { _default_currency_name = value; OnPropertyChanged("Default_currency_name"); }
        }
    }
}
