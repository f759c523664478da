/*
 * Extends the shared payment state with descriptive strings: name, discount, end time, two
 * quantities, a pay name and a sub name. It also adds an input, tip text and a detail toggle.
 * Quantities and times are strings, so comparing Qty with CurQty needs parsing by the caller.
 */
using K.CashierModule.Models.Dialogs;
using K.Core.Models;
using System.Collections.Generic;

namespace K.CashierModule.Models.CommonDialog.Pay
{
    public class TikTokPayDialogModel : BasePayModel
    {
        private string _input;

        public string Input
        {
            get { return _input; }
            set { _input = value; OnPropertyChanged("Input"); }
        }

        private string _tipTxt;

        public string TipTxt
        {
            get { return _tipTxt; }
            set { _tipTxt = value; OnPropertyChanged("TipTxt"); }
        }

        private bool _showDetail;

        public bool ShowDetail
        {
            get { return _showDetail; }
            set { _showDetail = value; OnPropertyChanged("ShowDetail"); }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private string _discount;

        public string Discount
        {
            get { return _discount; }
            set { _discount = value; OnPropertyChanged("Discount"); }
        }

        private string _endTime;

        public string EndTime
        {
            get { return _endTime; }
            set { _endTime = value; OnPropertyChanged("EndTime"); }
        }

        private string _qty;

        public string Qty
        {
            get { return _qty; }
            set { _qty = value; OnPropertyChanged("Qty"); }
        }

        private string _curQty;

        public string CurQty
        {
            get { return _curQty; }
            set { _curQty = value; OnPropertyChanged("CurQty"); }
        }

        /// <summary>
        /// A plain List&lt;PayWay&gt; that is null until assigned. Changes to its contents raise no
        /// notification, so a new list must be assigned for a change to be announced.
        /// </summary>
        private List<PayWay> _listChildPayItem;

        public List<PayWay> ListChildPayItem
        {
            get { return _listChildPayItem; }
            set { _listChildPayItem = value; OnPropertyChanged("ListChildPayItem"); }
        }

        /// <summary>
        /// PayName is separate from the base NeedPayName and ActualPayName, and setting it changes
        /// neither.
        /// </summary>
        private string _payName;

        public string PayName
        {
            get { return _payName; }
            set { _payName = value; OnPropertyChanged("PayName"); }
        }

        private string _subName;

        public string SubName
        {
            get { return _subName; }
            set { _subName = value; OnPropertyChanged("SubName"); }
        }

    }
}
