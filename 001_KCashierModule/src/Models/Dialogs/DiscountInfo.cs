/*
 * One selectable discount entry: amount, name, a separate display name, number and quick key, all
 * strings, plus an IsCheck flag. Each setter stores its value and calls OnPropertyChanged with the
 * property name. ShowDiscountName does not follow DiscountName, so code that renames an entry must
 * set both if the shown text should change too.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    public class DiscountInfo : BaseModel
    {
        private string _discountAmt;

        public string DiscountAmt
        {
            get { return _discountAmt; }
            set { _discountAmt = value; OnPropertyChanged("DiscountAmt"); }
        }

        private string _discountName;

        public string DiscountName
        {
            get { return _discountName; }
            set { _discountName = value; OnPropertyChanged("DiscountName"); }
        }

        private string _showDiscountName;

        public string ShowDiscountName
        {
            get { return _showDiscountName; }
            set { _showDiscountName = value; OnPropertyChanged("ShowDiscountName"); }
        }

        private string _discountNo;

        public string DiscountNo
        {
            get { return _discountNo; }
            set { _discountNo = value; OnPropertyChanged("DiscountNo"); }
        }

        private string _quickKey;

        public string QuickKey
        {
            get { return _quickKey; }
            set { _quickKey = value; OnPropertyChanged("QuickKey"); }
        }

        /// <summary>
        /// Kept per entry; nothing here clears the flag on other entries, so single selection, if
        /// wanted, is up to the owner.
        /// </summary>
        private bool _isCheck;

        public bool IsCheck
        {
            get { return _isCheck; }
            set { _isCheck = value; OnPropertyChanged("IsCheck"); }
        }
    }
}
