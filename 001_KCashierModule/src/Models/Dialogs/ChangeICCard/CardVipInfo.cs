/*
 * Holds one member card's details for card-change dialogs. These cover identifiers, balances,
 * points, refund values and a refund message, category, name and telephone, card number, coupon
 * count, benefit text and expiry. All scalar values are strings, amounts and counts included.
 * Arithmetic or comparison between them, such as a balance against its refund part, needs parsing
 * first. ChangeCardModel creates one instance up front and exposes it as Vip, so its fields can be
 * read before any data is loaded; they are simply null. Replacing the whole object and setting a
 * single field raise notifications on different objects.
 */
using K.Core.Models;
using System.Collections.Generic;

namespace K.CashierModule.Models.Dialogs.ChangeICCard
{
    public class CardVipInfo : BaseModel
    {
        private string _vip_no;

        public string Vip_no
        {
            get { return _vip_no; }
            set { _vip_no = value; OnPropertyChanged("Vip_no"); }
        }

        /// <summary>
        /// Balance, E_Change, Gift_balance and Recharge_balance are stored side by side. Nothing
        /// here checks that the parts add up to Balance.
        /// </summary>
        private string _balance;

        public string Balance
        {
            get { return _balance; }
            set { _balance = value; OnPropertyChanged("Balance"); }
        }

        private string _e_Change;

        public string E_Change
        {
            get { return _e_Change; }
            set { _e_Change = value; OnPropertyChanged("E_Change"); }
        }

        private string _gift_balance;

        public string Gift_balance
        {
            get { return _gift_balance; }
            set { _gift_balance = value; OnPropertyChanged("Gift_balance"); }
        }

        private string _recharge_balance;

        public string Recharge_balance
        {
            get { return _recharge_balance; }
            set { _recharge_balance = value; OnPropertyChanged("Recharge_balance"); }
        }

        private string _integral;

        public string Integral
        {
            get { return _integral; }
            set { _integral = value; OnPropertyChanged("Integral"); }
        }

        /// <summary>
        /// Refund_vip and Is_iccard are string flags, not bools, so callers compare them as text.
        /// </summary>
        private string _refund_vip;

        public string Refund_vip
        {
            get { return _refund_vip; }
            set { _refund_vip = value; OnPropertyChanged("Refund_vip"); }
        }

        private string _is_iccard;

        public string Is_iccard
        {
            get { return _is_iccard; }
            set { _is_iccard = value; OnPropertyChanged("Is_iccard"); }
        }

        private string _refund_msg;

        public string Refund_msg
        {
            get { return _refund_msg; }
            set { _refund_msg = value; OnPropertyChanged("Refund_msg"); }
        }

        /// <summary>
        /// The refund amounts sit beside Refund_msg, and setting one leaves the others untouched.
        /// </summary>
        private string _refund_e_balance;

        public string Refund_e_balance
        {
            get { return _refund_e_balance; }
            set { _refund_e_balance = value; OnPropertyChanged("Refund_e_balance"); }
        }

        private string _refund_recharge_balance;

        public string Refund_recharge_balance
        {
            get { return _refund_recharge_balance; }
            set { _refund_recharge_balance = value; OnPropertyChanged("Refund_recharge_balance"); }
        }

        private string _category_name;

        public string Category_name
        {
            get { return _category_name; }
            set { _category_name = value; OnPropertyChanged("Category_name"); }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private string _telephone;

        public string Telephone
        {
            get { return _telephone; }
            set { _telephone = value; OnPropertyChanged("Telephone"); }
        }

        private string _card_number;

        public string Card_number
        {
            get { return _card_number; }
            set { _card_number = value; OnPropertyChanged("Card_number"); }
        }

        private string _coupon_num;

        public string Coupon_num
        {
            get { return _coupon_num; }
            set { _coupon_num = value; OnPropertyChanged("Coupon_num"); }
        }

        private string _preferential;

        public string Preferential
        {
            get { return _preferential; }
            set { _preferential = value; OnPropertyChanged("Preferential"); }
        }

        /// <summary>
        /// A List&lt;string&gt; that is null until assigned. Adding lines to it raises no
        /// notification, so a new list must be assigned for the change to be announced.
        /// </summary>
        private List<string> _preferential_ext;

        public List<string> Preferential_ext
        {
            get { return _preferential_ext; }
            set { _preferential_ext = value; OnPropertyChanged("Preferential_ext"); }
        }

        /// <summary>
        /// Expiration_time is text, not a DateTime, and no date check happens here.
        /// </summary>
        private string _expiration_time;

        public string Expiration_time
        {
            get { return _expiration_time; }
            set { _expiration_time = value; OnPropertyChanged("Expiration_time"); }
        }

        /// <summary>
        /// Category_no and Category_name are set separately, so they can disagree if only one of
        /// them is updated.
        /// </summary>
        private string _category_no;

        public string Category_no
        {
            get { return _category_no; }
            set { _category_no = value; OnPropertyChanged("Category_no"); }
        }

        /// <summary>
        /// Integral_add is kept separate from Integral and is not added into it here.
        /// </summary>
        private string _integral_add;

        public string Integral_add
        {
            get { return _integral_add; }
            set { _integral_add = value; OnPropertyChanged("Integral_add"); }
        }
    }
}
