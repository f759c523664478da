/*
 * Extends the shared payment state with an input, a gift amount, a string flag named
 * is_promote_gift_coupon, and several booleans. The flags start false and the strings start null
 * until the dialog code sets them. No member here depends on another, so the order of assignment
 * does not matter to the model.
 */
using K.Core.Models;

namespace K.CashierModule.Models.CommonDialog.Pay
{
    public class GiftPayDialogModel : BasePayModel
    {
        private string _input;

        public string Input
        {
            get { return _input; }
            set { _input = value; OnPropertyChanged("Input"); }
        }

        private string _giftAmt;

        public string GiftAmt
        {
            get { return _giftAmt; }
            set { _giftAmt = value; OnPropertyChanged("GiftAmt"); }
        }

        /// <summary>
        /// Held as a string and notified under its exact lower-case name. Anything that reads or
        /// binds this property must use that same spelling.
        /// </summary>
        private string _is_promote_gift_coupon;

        public string is_promote_gift_coupon
        {
            get { return _is_promote_gift_coupon; }
            set { _is_promote_gift_coupon = value; OnPropertyChanged("is_promote_gift_coupon"); }
        }

        private bool _showDetail;

        public bool ShowDetail
        {
            get { return _showDetail; }
            set { _showDetail = value; OnPropertyChanged("ShowDetail"); }
        }

        private bool _isSuccess;

        public bool IsSuccess
        {
            get { return _isSuccess; }
            set { _isSuccess = value; OnPropertyChanged("IsSuccess"); }
        }

        private bool _isShowTip;

        public bool IsShowTip
        {
            get { return _isShowTip; }
            set { _isShowTip = value; OnPropertyChanged("IsShowTip"); }
        }

        private string _tipTxt;

        public string TipTxt
        {
            get { return _tipTxt; }
            set { _tipTxt = value; OnPropertyChanged("TipTxt"); }
        }

        private string _oweAmt;

        public string OweAmt
        {
            get { return _oweAmt; }
            set { _oweAmt = value; OnPropertyChanged("OweAmt"); }
        }

        /// <summary>
        /// IsCustom and IsShowVip are independent booleans. Setting either one does not change
        /// ShowDetail or IsShowTip.
        /// </summary>
        private bool _isCustom;

        public bool IsCustom
        {
            get { return _isCustom; }
            set { _isCustom = value; OnPropertyChanged("IsCustom"); }
        }

        private bool _isShowVip;

        public bool IsShowVip
        {
            get { return _isShowVip; }
            set { _isShowVip = value; OnPropertyChanged("IsShowVip"); }
        }
    }
}
