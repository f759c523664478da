/*
 * Describes one recharge plan row. Check, OpGridRowLen, IsShowDetails, Coupons_Count and
 * Real_Pay_Discount announce changes. The plan's identity and amounts are plain auto-properties
 * that raise no notice, so the view shows them as they were when it read them.
 */
using K.Controls.Controls.Helper;
using K.Core.Models;
using System.Windows;

namespace K.CashierModule.Models.Dialogs
{
    public class RechargePlanModel : BaseModel
    {
        private bool check;

        public bool Check
        {
            get { return check; }
            set
            {
                check = value;
                OnPropertyChanged("Check");
            }
        }
        /// <summary>
        /// Same 3.4-star default as RechargeModel.OpGridRowLen, but it is a separate value per
        /// plan.
        /// </summary>
        private GridLength opGridRowLen = new GridLength(3.4, GridUnitType.Star);

        public GridLength OpGridRowLen
        {
            get { return opGridRowLen; }
            set
            {
                opGridRowLen = value;
                OnPropertyChanged("OpGridRowLen");
            }
        }

        /// <summary>
        /// Starts true, so details count as shown until turned off.
        /// </summary>
        private bool _isShowDetails = true;

        public bool IsShowDetails
        {
            get { return _isShowDetails; }
            set
            {
                _isShowDetails = value;
                OnPropertyChanged("IsShowDetails");
            }
        }

        public string Row { get; set; }
        public string Plan_id { get; set; }
        public string Plan_Name { get; set; }
        /// <summary>
        /// Amount and Give_Amount are text; nothing here parses them or checks that they are
        /// numbers.
        /// </summary>
        public string Amount { get; set; }
        public string Give_Amount { get; set; }
        public bool is_first { get; set; }
        public bool Is_Date { get; set; }
        /// <summary>
        /// 是否有优惠券或折扣卷等
        /// </summary>
        public bool Has_Reward { get; set; }

        private string coupons_count;
        public string Coupons_Count
        {
            get { return coupons_count; }
            set
            {
                coupons_count = value;
                OnPropertyChanged("Coupons_Count");
            }
        }


        private string real_pay_discount;
        public string Real_Pay_Discount
        {
            get { return real_pay_discount; }
            set
            {
                real_pay_discount = value;
                OnPropertyChanged("Real_Pay_Discount");
            }
        }
    }
}
