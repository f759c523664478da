/*
 * Holds one payment-method entry for binding in a dialog. Display properties raise change
 * notifications, while the plain fields carry raw data as strings and flags. Two setters derive
 * values: PayType fills both icon paths from the enum before storing itself, and Width recomputes
 * TextWidth. ChildPay lets an entry carry nested entries of the same type.
 */
using System.Collections.Generic;
using K.Core.Models;
using K.Core.Tools;

namespace K.CashierModule.Models.Dialogs
{
    public class PayWay : BaseModel
    {
        public string quick_key { get; set; }
        public string pay_no { get; set; }
        public string pay_name { get; set; }

        public string cutPayName { get; set; }

        public string is_coupon { get; set; }

        public string is_coupon_manage { get; set; }

        private bool isShowPayIcon;

        public bool IsShowPayIcon
        {
            get { return isShowPayIcon; }
            set { isShowPayIcon = value; OnPropertyChanged("IsShowPayIcon"); }
        }

        private bool check;

        public bool Check
        {
            get { return check; }
            set { check = value; OnPropertyChanged("Check"); }
        }


        private string meituanpayIcon = "";

        public string MeituanPayIcon
        {
            get { return meituanpayIcon; }
            set { meituanpayIcon = value; OnPropertyChanged("MeituanPayIcon"); }
        }



        private string meituanpayIconGray = "";

        public string MeituanPayIconGray
        {
            get { return meituanpayIconGray; }
            set { meituanpayIconGray = value; OnPropertyChanged("MeituanPayIconGray"); }
        }



        private string payIcon;

        public string PayIcon
        {
            get { return payIcon; }
            set { payIcon = value; OnPropertyChanged("PayIcon"); }
        }


        private string payIconGray;

        public string PayIconGray
        {
            get { return payIconGray; }
            set { payIconGray = value; OnPropertyChanged("PayIconGray"); }
        }

        /// <summary>
        /// Assigning PayType sets PayIcon and PayIconGray first, each raising its own notification,
        /// so a listener on PayType already sees matching icons.
        /// </summary>
        private PayType payType;

        public PayType PayType
        {
            get 
            {
                return payType; 
            }
            set 
            {
                PayIcon = EnumHelper.GetPayIconByEnumDescription<PayType>(value);
                PayIconGray = EnumHelper.GetGrayPayIconByEnumDescription<PayType>(value); 
                payType = value;
                OnPropertyChanged("PayType"); 
            }
        }

        public string vip_pay_mode { get; set; }

        public bool is_vip { get; set; }

        public bool IsCustomer { get; set; }

        public bool IsCardTicketNumber { get; set; }

        public string custom_pay_type { get; set; }

        public string is_only_scan { get; set; }

        /// <summary>
        /// TextWidth starts at 140 and only follows Width once Width is assigned, because this 195
        /// default does not go through the setter.
        /// </summary>
        private double width = 195;

        public double Width
        {
            get { return width; }
            set 
            { 
                width = value;
                // Leaves 20 units of margin when the width allows it: 195 gives 175 and 21 gives
                // 1, while 20 or less falls back to a fixed 100.
                TextWidth = width > 20 ? width - 20 : 100;
                OnPropertyChanged("Width"); 
            }
        }

        private double textWidth = 140;

        public double TextWidth
        {
            get { return textWidth; }
            set { textWidth = value; OnPropertyChanged("TextWidth"); }
        }

        private double textPayFontSize = 26;

        public double TextPayFontSize
        {
            get { return textPayFontSize; }
            set { textPayFontSize = value; OnPropertyChanged("TextPayFontSize"); }
        }

        /// <summary>
        /// Starts as an empty list so callers can add children without a null check; replacing the
        /// list raises a notification, but adding to it does not.
        /// </summary>
        private List<PayWay> childPay = new List<PayWay>();

        public List<PayWay> ChildPay
        {
            get { return childPay; }
            set { childPay = value; OnPropertyChanged("ChildPay"); }
        }

    }
}
