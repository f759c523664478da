/*
 * Carries the bindable state of an exchange-goods dialog: a list of ExchangeGoods, each holding
 * its own nested detail entries, plus a title, two display flags, text totals and a tip message.
 * Each setter assigns its backing field and then calls OnPropertyChanged with the matching
 * property name. No setter validates its value or derives any other property.
 */
using K.Controls.Controls.Helper;
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs.Take
{
    public class OrderExchangeGoodsModel : BaseModel
    {
        /// <summary>
        /// The list is created empty at construction, so bindings see a list rather than null
        /// before anything is loaded.
        /// </summary>
        private ObservableCollection<ExchangeGoods> exchangeGoods = new ObservableCollection<ExchangeGoods>();
        public ObservableCollection<ExchangeGoods> ExchangeGoods
        {
            get
            {
                return exchangeGoods;
            }
            set
            {
                exchangeGoods = value;
                OnPropertyChanged("ExchangeGoods");
            }
        }


        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        private string title;



        public bool ShowGoods
        {
            get
            {
                return showGoods;
            }
            set
            {
                showGoods = value;
                OnPropertyChanged("ShowGoods");
            }
        }
        private bool showGoods;


        /// <summary>
        /// TotalPrice and TotalQty are plain strings, and nothing here computes them from
        /// ExchangeGoods. They have to be set again whenever the list changes.
        /// </summary>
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


        public string TotalQty
        {
            get
            {
                return totalQty;
            }
            set
            {
                totalQty = value;
                OnPropertyChanged("TotalQty");
            }
        }
        private string totalQty;


        public string TipTxt
        {
            get
            {
                return tipTxt;
            }
            set
            {
                tipTxt = value;
                OnPropertyChanged("TipTxt");
            }
        }
        private string tipTxt;


        /// <summary>
        /// IsShowTip and ShowGoods both start false, and TipTxt starts null.
        /// </summary>
        public bool IsShowTip
        {
            get
            {
                return isShowTip;
            }
            set
            {
                isShowTip = value;
                OnPropertyChanged("IsShowTip");
            }
        }
        private bool isShowTip;

    }
}
