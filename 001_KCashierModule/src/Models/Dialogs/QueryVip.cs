/*
 * Holds one member's lookup result for the cashier dialogs to bind to: profile text, balances,
 * limits, points, coupons, refund details and card flags. Most properties store the value in a
 * private field and then call BaseModel's OnPropertyChanged with their own name. That notice goes
 * out on every set, even when the value has not changed. A few members are plain auto-properties
 * that raise no notice, so a bound view keeps showing the value it last read. The only derived
 * state is NoCoupons, which the TotalCouponCount setter recomputes, and nothing here parses or
 * checks the numeric text it holds.
 */
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Models;
using K.Core.Tools;
using K.Model.Responses;
using System.Collections.Generic;
using System.Windows;

namespace K.CashierModule.Models.Dialogs
{
    public class QueryVip : BaseModel
    {
        /// <summary>
        /// Creates an empty coupon collection so that callers and bindings can add to Coupons at
        /// once instead of meeting null. No other member gets a value here.
        /// </summary>
        public QueryVip()
        {
            Coupons = new AsyncObervableCollection<CouponsModel>();
        }

        /// <summary>
        /// UserId, IsHasPwd and IsShoppingCard are plain auto-properties: setting them raises no
        /// change notice, so a bound view does not refresh when they change.
        /// </summary>
        public string UserId { get; set; }
        public bool IsHasPwd { get; set; }

        /// <summary>
        /// IsShoppingCard is text, not a bool; nothing in this class reads or converts it.
        /// </summary>
        public string IsShoppingCard { get; set; }

        private string row;

        /// <summary>
        /// The setter announces the literal name "Row", and each notifying property below does the
        /// same with its own name. If a property is renamed, its string must change with it, or
        /// bound views stop refreshing without any error at compile time.
        /// </summary>
        public string Row
        {
            get { return row; }
            set
            {
                row = value;
                OnPropertyChanged("Row");
            }
        }

        private string _changeBalance;

        public string ChangeBalance
        {
            get { return _changeBalance; }
            set
            {
                _changeBalance = value;
                OnPropertyChanged("ChangeBalance");
            }
        }

        private List<VipShowModel> _vipShowInfo;

        /// <summary>
        /// List&lt;T&gt; raises no collection-change events, so the view refreshes only when a new
        /// list is assigned here. Adding to or removing from the list already assigned goes unseen
        /// until the property is set again.
        /// </summary>
        public List<VipShowModel> VipShowInfo
        {
            get { return _vipShowInfo; }
            set
            {
                _vipShowInfo = value;
                OnPropertyChanged("VipShowInfo");
            }
        }

        private string vipNo;

        public string VipNo
        {
            get { return vipNo; }
            set
            {
                vipNo = value;
                OnPropertyChanged("VipNo");
            }
        }

        private string categoryNo;

        public string CategoryNo
        {
            get { return categoryNo; }
            set
            {
                categoryNo = value;
                OnPropertyChanged("CategoryNo");
            }
        }

        private string categoryName;

        public string CategoryName
        {
            get { return categoryName; }
            set
            {
                categoryName = value;
                OnPropertyChanged("CategoryName");
            }
        }

        private string telephone;

        public string Telephone
        {
            get { return telephone; }
            set
            {
                telephone = value;
                OnPropertyChanged("Telephone");
            }
        }

        private string real_name;

        /// <summary>
        /// Real_name and Name are separate values; setting one never updates the other.
        /// </summary>
        public string Real_name
        {
            get { return real_name; }
            set
            {
                real_name = value;
                OnPropertyChanged("Real_name");
            }
        }

        private string name;

        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        private string birthday;

        public string Birthday
        {
            get { return birthday; }
            set
            {
                birthday = value;
                OnPropertyChanged("Birthday");
            }
        }

        private string sex;

        public string Sex
        {
            get { return sex; }
            set
            {
                sex = value;
                OnPropertyChanged("Sex");
            }
        }

        private string _availableCreditLimit;

        /// <summary>
        /// Balances, limits and counts in this class are all kept as text exactly as set; no
        /// arithmetic or range check is done on them here.
        /// </summary>
        public string AvailableCreditLimit
        {
            get { return _availableCreditLimit; }
            set
            {
                _availableCreditLimit = value;
                OnPropertyChanged("AvailableCreditLimit");
            }
        }

        private string idCard;

        public string IdCard
        {
            get { return idCard; }
            set
            {
                idCard = value;
                OnPropertyChanged("IdCard");
            }
        }

        private string real_id_card;

        /// <summary>
        /// IdCard, Real_id_card and the later Id_card are three independent fields; a caller that
        /// fills one must fill the others itself if they should agree.
        /// </summary>
        public string Real_id_card
        {
            get { return real_id_card; }
            set
            {
                real_id_card = value;
                OnPropertyChanged("Real_id_card");
            }
        }

        private string remark;

        public string Remark
        {
            get { return remark; }
            set
            {
                remark = value;
                OnPropertyChanged("Remark");
            }
        }

        private string dayLimitSumAmt;

        /// <summary>
        /// The day amount pair and the month count pair are stored side by side, but nothing here
        /// compares the sum against the current value.
        /// </summary>
        public string DayLimitSumAmt
        {
            get { return dayLimitSumAmt; }
            set
            {
                dayLimitSumAmt = value;
                OnPropertyChanged("DayLimitSumAmt");
            }
        }

        private string dayLimitCurAmt;

        public string DayLimitCurAmt
        {
            get { return dayLimitCurAmt; }
            set
            {
                dayLimitCurAmt = value;
                OnPropertyChanged("DayLimitCurAmt");
            }
        }

        private string monthLimitSumCount;

        public string MonthLimitSumCount
        {
            get { return monthLimitSumCount; }
            set
            {
                monthLimitSumCount = value;
                OnPropertyChanged("MonthLimitSumCount");
            }
        }

        private string monthLimitCurCount;

        public string MonthLimitCurCount
        {
            get { return monthLimitCurCount; }
            set
            {
                monthLimitCurCount = value;
                OnPropertyChanged("MonthLimitCurCount");
            }
        }

        private string cardNumber;

        public string CardNumber
        {
            get { return cardNumber; }
            set
            {
                cardNumber = value;
                OnPropertyChanged("CardNumber");
            }
        }

        private string integral;

        public string Integral
        {
            get { return integral; }
            set
            {
                integral = value;
                OnPropertyChanged("Integral");
            }
        }

        private string integralDeductionRule;

        public string IntegralDeductionRule
        {
            get { return integralDeductionRule; }
            set
            {
                integralDeductionRule = value;
                OnPropertyChanged("IntegralDeductionRule");
            }
        }

        /// <summary>
        /// Unlike IntegralDeductionRule above, IntegralRule raises no change notice.
        /// </summary>
        public string IntegralRule { get; set; }

        private string accountBalance;

        public string AccountBalance
        {
            get { return accountBalance; }
            set
            {
                accountBalance = value;
                OnPropertyChanged("AccountBalance");
            }
        }

        private string rechargeBalance;

        public string RechargeBalance
        {
            get { return rechargeBalance; }
            set
            {
                rechargeBalance = value;
                OnPropertyChanged("RechargeBalance");
            }
        }

        private string giftBalance;

        public string GiftBalance
        {
            get { return giftBalance; }
            set
            {
                giftBalance = value;
                OnPropertyChanged("GiftBalance");
            }
        }

        /// <summary>
        /// Starts true, so the gift balance counts as shown until something sets it false.
        /// </summary>
        private bool showGiftBalance = true;

        public bool ShowGiftBalance
        {
            get { return showGiftBalance; }
            set
            {
                showGiftBalance = value;
                OnPropertyChanged("ShowGiftBalance");
            }
        }

        private string eChange;

        public string EChange
        {
            get { return eChange; }
            set
            {
                eChange = value;
                OnPropertyChanged("EChange");
            }
        }

        private string totalConsume;

        public string TotalConsume
        {
            get { return totalConsume; }
            set
            {
                totalConsume = value;
                OnPropertyChanged("TotalConsume");
            }
        }

        private string totalIntegral;

        public string TotalIntegral
        {
            get { return totalIntegral; }
            set
            {
                totalIntegral = value;
                OnPropertyChanged("TotalIntegral");
            }
        }

        private string preferentialStr;

        public string PreferentialStr
        {
            get { return preferentialStr; }
            set
            {
                preferentialStr = value;
                OnPropertyChanged("PreferentialStr");
            }
        }
        /// <summary>
        /// Preferential_ext and Vip_refund_card_validate_message are plain auto-properties without
        /// change notices.
        /// </summary>
        public string Preferential_ext { get; set; }
        public string Vip_refund_card_validate_message { get; set; }
        private string coupon_num;

        public string Coupon_num
        {
            get { return coupon_num; }
            set
            {
                coupon_num = value;
                OnPropertyChanged("Coupon_num");
            }
        }

        private List<string> preferential;

        /// <summary>
        /// Like VipShowInfo, only assigning a new list refreshes the view; editing the current list
        /// in place does not.
        /// </summary>
        public List<string> Preferential
        {
            get { return preferential; }
            set
            {
                preferential = value;
                OnPropertyChanged("Preferential");
            }
        }
        private List<string> pluspreferential;

        /// <summary>
        /// Kept apart from Preferential; setting one list leaves the other unchanged.
        /// </summary>
        public List<string> PlusPreferential
        {
            get { return pluspreferential; }
            set
            {
                pluspreferential = value;
                OnPropertyChanged("PlusPreferential");
            }
        }

        private string expirationTime;

        public string ExpirationTime
        {
            get { return expirationTime; }
            set
            {
                expirationTime = value;
                OnPropertyChanged("ExpirationTime");
            }
        }

        private string msg;

        public string Msg
        {
            get { return msg; }
            set
            {
                msg = value;
                OnPropertyChanged("Msg");
            }
        }

        private AsyncObervableCollection<CouponsModel> coupons;

        /// <summary>
        /// Replacing the whole collection announces Coupons. Items added to or removed from the
        /// current collection are announced only by the collection's own notices.
        /// </summary>
        public AsyncObervableCollection<CouponsModel> Coupons
        {
            get { return coupons; }
            set
            {
                coupons = value;
                OnPropertyChanged("Coupons");
            }
        }

        private bool state;

        public bool State
        {
            get { return state; }
            set
            {
                state = value;
                OnPropertyChanged("State");
            }
        }

        private int? totalCouponCount;

        /// <summary>
        /// Sets NoCoupons before announcing this property, so the NoCoupons notice goes out first.
        /// The comparison is lifted over int?: 0 or -2 gives true, 3 gives false, and null gives
        /// false, so an unknown count does not mark the member as having no coupons.
        /// </summary>
        public int? TotalCouponCount
        {
            get { return totalCouponCount; }
            set
            {
                totalCouponCount = value;
                NoCoupons = totalCouponCount <= 0;
                OnPropertyChanged("TotalCouponCount");
            }
        }

        private string totalCouponCountStr = "";
        /// <summary>
        /// Starts as an empty string and is not tied to TotalCouponCount; setting one never updates
        /// the other.
        /// </summary>
        public string TotalCouponCountStr
        {
            get { return totalCouponCountStr; }
            set
            {
                totalCouponCountStr = value;
                OnPropertyChanged("TotalCouponCountStr");
            }
        }
        private bool noCoupons;

        /// <summary>
        /// Can also be set directly, but the next TotalCouponCount assignment overwrites whatever
        /// was set here.
        /// </summary>
        public bool NoCoupons
        {
            get { return noCoupons; }
            set
            {
                noCoupons = value;
                OnPropertyChanged("NoCoupons");
            }
        }

        /// <summary>
        /// The Lang text is read once, when the object is built. A later language switch does not
        /// change it unless the property is set again.
        /// </summary>
        private string noCouponsMsg = Lang.label_no_coupon;

        public string NoCouponsMsg
        {
            get { return noCouponsMsg; }
            set
            {
                noCouponsMsg = value;
                OnPropertyChanged("NoCouponsMsg");
            }
        }

        //是否选中
        private bool check;

        /// <summary>
        /// Only stored and announced; nothing in this class reacts to the selection.
        /// </summary>
        public bool Check
        {
            get { return check; }
            set
            {
                check = value;
                OnPropertyChanged("Check");
            }
        }
        string plus_expired_time_desc;

        public string Plus_expired_time_desc
        {
            get { return plus_expired_time_desc; }
            set
            {
                plus_expired_time_desc = value;
                OnPropertyChanged("Plus_expired_time_desc");
            }
        }
        /// <summary>
        /// 商品独立支付返回支无密标记
        /// </summary>
        public string IsQuickPay { get; set; }
        /// <summary>
        /// Like IsQuickPay above, VipPayPwd, VipPayMode and e_balance raise no change notice when
        /// set.
        /// </summary>
        public string VipPayPwd { get; set; }
        public string VipPayMode { get; set; }

        public string e_balance { get; set; }


        private string status_desc;

        public string Status_desc
        {
            get
            {
                return status_desc;
            }

            set
            {
                status_desc = value;
                OnPropertyChanged("Status_desc");
            }
        }

        /// <summary>
        /// The backing store is a private auto-property rather than a field; reads and writes
        /// through Member_code_pay behave the same either way.
        /// </summary>
        private string member_code_pay { get; set; }

        public string Member_code_pay
        {
            get { return member_code_pay; }
            set
            {
                member_code_pay = value;
                OnPropertyChanged("Member_code_pay");
            }
        }

        private string id_card;

        public string Id_card
        {
            get { return id_card; }
            set
            {
                id_card = value;
                OnPropertyChanged("Id_card");
            }
        }

        private string memo;

        public string Memo
        {
            get { return memo; }
            set
            {
                memo = value;
                OnPropertyChanged("Memo");
            }
        }

        private string show_modify;
        /// <summary>
        /// 是否允许修改个人资料
        /// </summary>
        public string Show_modify
        {
            get { return show_modify; }
            set
            {
                show_modify = value;
                OnPropertyChanged("Show_modify");
            }
        }



        private string swipe_manual_validate_message;
        /// <summary>
        /// 刷卡方式启动选中效验方式
        /// </summary>
        public string Swipe_Manual_Validate_Message
        {
            get
            {
                return swipe_manual_validate_message;
            }
            set
            {
                swipe_manual_validate_message = value;
                OnPropertyChanged("Swipe_Manual_Validate_Message");
            }
        }
        private string is_iccard;

        /// <summary>
        /// Card flags such as Is_iccard, If_made_card and Refund_vip are text, not bools; nothing
        /// here maps them to true or false.
        /// </summary>
        public string Is_iccard
        {
            get { return is_iccard; }
            set
            {
                is_iccard = value;
                OnPropertyChanged("Is_iccard");
            }
        }

        private string if_made_card;

        public string If_made_card
        {
            get { return if_made_card; }
            set
            {
                if_made_card = value;
                OnPropertyChanged("If_made_card");
            }
        }

        private string refund_vip;

        public string Refund_vip
        {
            get { return refund_vip; }
            set
            {
                refund_vip = value;
                OnPropertyChanged("Refund_vip");
            }
        }

        private string refund_msg;

        public string Refund_msg
        {
            get { return refund_msg; }
            set
            {
                refund_msg = value;
                OnPropertyChanged("Refund_msg");
            }
        }

        private string refund_e_balance;

        /// <summary>
        /// Refund_e_balance and Refund_recharge_balance are stored apart from EChange and
        /// RechargeBalance; setting one kind never changes the other.
        /// </summary>
        public string Refund_e_balance
        {
            get { return refund_e_balance; }
            set
            {
                refund_e_balance = value;
                OnPropertyChanged("Refund_e_balance");
            }
        }

        private string refund_recharge_balance;

        public string Refund_recharge_balance
        {
            get { return refund_recharge_balance; }
            set
            {
                refund_recharge_balance = value;
                OnPropertyChanged("Refund_recharge_balance");
            }
        }

        /// <summary>
        /// Starts true, so the detail button counts as visible until it is turned off.
        /// </summary>
        private bool isShowDetailBtn = true;
        /// <summary>
        /// 是否显示详情按钮
        /// </summary>
        public bool IsShowDetailBtn
        {
            get { return isShowDetailBtn; }
            set
            {
                isShowDetailBtn = value;
                OnPropertyChanged("IsShowDetailBtn");
            }
        }

        private string open_card_error_message;

        public string Open_card_error_message
        {
            get
            {
                return open_card_error_message;
            }

            set
            {
                open_card_error_message = value;
                OnPropertyChanged("Open_card_error_message");
            }
        }


        private string is_recharge;
        /// <summary>
        /// 会员卡是否允许充值
        /// </summary>
        public string Is_Recharge
        {
            get { return is_recharge; }
            set
            {
                is_recharge = value;
                OnPropertyChanged("Is_Recharge");
            }
        }

        private string recharge_message;
        /// <summary>
        /// 会员卡不可充值提示信息
        /// </summary>
        public string Recharge_Message
        {
            get { return recharge_message; }
            set
            {
                recharge_message = value;
                OnPropertyChanged("Recharge_Message");
            }
        }
    }
}
