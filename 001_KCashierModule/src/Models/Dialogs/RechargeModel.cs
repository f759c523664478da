/*
 * Backs the member recharge dialog: the member found, the plan list and chosen plan, custom amount
 * inputs, paging, button text, brushes and visibility switches. Each notifying setter stores its
 * value and calls OnPropertyChanged with its own name. The RechargeMoney and GivingMoney setters
 * also announce CustomTip, which is rebuilt from those two strings on each read. The IconType
 * setter keeps Icon in step by filling it before IconType is announced. Several defaults come from
 * Lang and Application.Current.Resources when the object is built, so it must be created while a
 * WPF application holding those resources is running.
 */
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Models;
using K.Core.Tools;
using System.Windows;
using System.Collections.ObjectModel;
using System.Collections.Generic;

namespace K.CashierModule.Models.Dialogs
{
    public class RechargeModel : BaseModel
    {
        /// <summary>
        /// Assigns a new, empty PlanList through the property, replacing the collection the field
        /// initializer created, so the list starts empty and non-null.
        /// </summary>
        public RechargeModel()
        {
            PlanList = new ObservableCollection<RechargePlanModel>();
        }

        /// <summary>
        /// IsCommited, QueryOperator, RechargeType and IsQuery are plain auto-properties, so
        /// changing them raises no notice to the view.
        /// </summary>
        public bool IsCommited { get; set; }

        /// <summary>
        /// QueryOperator and RechargeType start as the text "0", not null; this class never
        /// interprets these codes.
        /// </summary>
        public string QueryOperator { get; set; } = "0";
        //扫码退卡时查询账户信息
        public string RechargeType { get; set; } = "0";

        public bool IsQuery { get; set; } = true;
        /// <summary>
        /// A public field rather than a property, so WPF bindings cannot target it and setting it
        /// raises no change notice.
        /// </summary>
        public string IC_amount;
        /// <summary>
        /// Backing field for ShowReadCard further down; it starts true.
        /// </summary>
        private bool showReadCard = true;
        /// <summary>
        /// Has no stored value and is rebuilt on every read. The RechargeMoney and GivingMoney
        /// setters announce it so the view reads it again.
        /// </summary>
        public string CustomTip
        {
            get
            {
                double rechargeMoney;
                // TryParse fails on null, empty or non-numeric text, and the value then becomes 0;
                // parsing uses the current culture. Example: RechargeMoney "100" and GivingMoney
                // "abc" produce a tip built from 100 and 0.
                if (!double.TryParse(RechargeMoney, out rechargeMoney))
                {
                    rechargeMoney = 0;
                }
                double givingMoney;
                if (!double.TryParse(GivingMoney, out givingMoney))
                {
                    givingMoney = 0;
                }
                // rechargeMoney is passed as format argument 0 and givingMoney as argument 1 to
                // the localized text.
                return string.Format(Lang.tip_custom_charge_tip, rechargeMoney, givingMoney);
            }
        }

        #region MyRegion

        private bool isJump;

        public bool IsJump
        {
            get { return isJump; }
            set
            {
                isJump = value;
                OnPropertyChanged("IsJump");
            }
        }

        private bool _isBackChange;

        /// <summary>
        /// 退回找零
        /// </summary>
        public bool IsBackChange
        {
            get { return _isBackChange; }
            set
            {
                _isBackChange = value;
                OnPropertyChanged("IsBackChange");
            }
        }

        private bool isVipFullPay = false;

        public bool IsVipFullPay
        {
            get { return isVipFullPay; }
            set
            {
                isVipFullPay = value;
                OnPropertyChanged("IsVipFullPay");
            }
        }

        public bool ShowReadCard
        {
            get { return showReadCard; }
            set
            {
                showReadCard = value;
                OnPropertyChanged("ShowReadCard");
            }
        }

        /// <summary>
        /// Font size 30 and canvas top 20 are only starting values; nothing here scales or limits
        /// them.
        /// </summary>
        private double txtFontSize = 30d;

        public double TxtFontSize
        {
            get { return txtFontSize; }
            set
            {
                txtFontSize = value;
                OnPropertyChanged("TxtFontSize");
            }
        }

        private double quickSelectCanvasTop = 20d;

        public double QuickSelectCanvasTop
        {
            get { return quickSelectCanvasTop; }
            set
            {
                quickSelectCanvasTop = value;
                OnPropertyChanged("QuickSelectCanvasTop");
            }
        }

        private int _currentPlanIndex;

        /// <summary>
        /// Nothing here keeps CurrentPlanIndex, CurrentPlan and PlanList in step. Code that selects
        /// a plan must set each of them.
        /// </summary>
        public int CurrentPlanIndex
        {
            get { return _currentPlanIndex; }
            set
            {
                _currentPlanIndex = value;
                OnPropertyChanged("CurrentPlanIndex");
            }
        }

        /// <summary>
        /// Starts as an empty plan rather than null, so bindings to its members find an object
        /// before any plan is chosen.
        /// </summary>
        private RechargePlanModel _currentPlan = new RechargePlanModel();

        public RechargePlanModel CurrentPlan
        {
            get { return _currentPlan; }
            set
            {
                _currentPlan = value;
                OnPropertyChanged("CurrentPlan");
            }
        }

        private ObservableCollection<RechargePlanModel> planList = new ObservableCollection<RechargePlanModel>();

        public ObservableCollection<RechargePlanModel> PlanList
        {
            get { return planList; }
            set
            {
                planList = value;
                OnPropertyChanged("PlanList");
            }
        }

        private List<string> _titleList;

        /// <summary>
        /// List&lt;T&gt; raises no change events, so only assigning a new list refreshes the view.
        /// </summary>
        public List<string> TitleList
        {
            get { return _titleList; }
            set
            {
                _titleList = value;
                OnPropertyChanged("TitleList");
            }
        }

        private bool _showDetails;

        public bool ShowDetails
        {
            get { return _showDetails; }
            set
            {
                _showDetails = value;
                OnPropertyChanged("ShowDetails");
            }
        }

        private bool _showCustom;

        public bool ShowCustom
        {
            get { return _showCustom; }
            set
            {
                _showCustom = value;
                OnPropertyChanged("ShowCustom");
            }
        }

        private bool recharge_amount_than_zero;

        public bool Recharge_amount_than_zero
        {
            get
            {
                return recharge_amount_than_zero;
            }

            set
            {
                recharge_amount_than_zero = value;
                OnPropertyChanged("Recharge_amount_than_zero");
            }
        }

        private bool gift_is_add_recharge_amount;

        /// <summary>
        /// 满赠里程碑值是否包括充值金额
        /// </summary>
        public bool Gift_is_add_recharge_amount
        {
            get
            {
                return gift_is_add_recharge_amount;
            }
            set
            {
                gift_is_add_recharge_amount = value;
                OnPropertyChanged("Gift_is_add_recharge_amount");
            }
        }
        /// <summary>
        /// Title, DefaultPlanText, EnterBtnText and Msg take their Lang text once, at construction.
        /// </summary>
        private string title = Lang.label_member_recharge;

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Hidden keeps the element's layout space while it is invisible, unlike the Collapsed
        /// default used for ShowVipInfo further down.
        /// </summary>
        private Visibility showInitLoading = Visibility.Hidden;

        public Visibility ShowInitLoading
        {
            get { return showInitLoading; }
            set
            {
                showInitLoading = value;
                OnPropertyChanged("ShowInitLoading");
            }
        }

        private bool isShowVirtualKeyboard;

        public bool IsShowVirtualKeyboard
        {
            get { return isShowVirtualKeyboard; }
            set
            {
                isShowVirtualKeyboard = value;
                OnPropertyChanged("IsShowVirtualKeyboard");
            }
        }

        private string defaultPlanText = Lang.tip_no_matching_recharge;

        public string DefaultPlanText
        {
            get { return defaultPlanText; }
            set
            {
                defaultPlanText = value;
                OnPropertyChanged("DefaultPlanText");
            }
        }

        private string _orderNo;

        public string OrderNo
        {
            get { return _orderNo; }
            set
            {
                _orderNo = value;
                OnPropertyChanged("OrderNo");
            }
        }
        private string vipCode;

        public string VipCode
        {
            get { return vipCode; }
            set
            {
                vipCode = value;
                OnPropertyChanged("VipCode");
            }
        }

        private string _vipCategoryNo;

        public string VipCategoryNo
        {
            get { return _vipCategoryNo; }
            set
            {
                _vipCategoryNo = value;
                OnPropertyChanged("VipCategoryNo");
            }
        }

        private QueryVip vip;

        /// <summary>
        /// Replacing Vip announces only Vip. Changes to the member's own fields are announced by
        /// QueryVip's setters.
        /// </summary>
        public QueryVip Vip
        {
            get { return vip; }
            set
            {
                vip = value;
                OnPropertyChanged("Vip");
            }
        }

        private string selectPlanName;

        public string SelectPlanName
        {
            get { return selectPlanName; }
            set
            {
                selectPlanName = value;
                OnPropertyChanged("SelectPlanName");
            }
        }

        private string enterBtnText = Lang.bt_go_to_recharge;

        public string EnterBtnText
        {
            get { return enterBtnText; }
            set
            {
                enterBtnText = value;
                OnPropertyChanged("EnterBtnText");
            }
        }
        private string _enterBtnHotkeyText;

        public string EnterBtnHotkeyText
        {
            get { return _enterBtnHotkeyText; }
            set
            {
                _enterBtnHotkeyText = value;
                OnPropertyChanged("EnterBtnHotkeyText");
            }
        }

        private bool enterEnabled;

        public bool EnterEnabled
        {
            get { return enterEnabled; }
            set
            {
                enterEnabled = value;
                OnPropertyChanged("EnterEnabled");
            }
        }

        /// <summary>
        /// The resource is read at construction. If the key is missing, the indexer yields null and
        /// ToString throws, so the constructor fails. The brush is kept as its ToString text; for a
        /// SolidColorBrush that text is its color code, which a brush binding can convert back.
        /// </summary>
        private string enterBackBrush = Application.Current.Resources["RechargeEnterDefaultBackBrush"].ToString();

        public string EnterBackBrush
        {
            get { return enterBackBrush; }
            set
            {
                enterBackBrush = value;
                OnPropertyChanged("EnterBackBrush");
            }
        }

        /// <summary>
        /// EnterForBrush, FailIcon and RechargeBorderBrush follow the same resource rule as
        /// EnterBackBrush.
        /// </summary>
        private string enterForBrush = Application.Current.Resources["CommonDescBrush"].ToString();

        public string EnterForBrush
        {
            get { return enterForBrush; }
            set
            {
                enterForBrush = value;
                OnPropertyChanged("EnterForBrush");
            }
        }

        private string failIcon = Application.Current.Resources["FailSmallIcon"].ToString();

        public string FailIcon
        {
            get { return failIcon; }
            set
            {
                failIcon = value;
                OnPropertyChanged("FailIcon");
            }
        }

        private string accountBalanceAdd;

        public string AccountBalanceAdd
        {
            get { return accountBalanceAdd; }
            set
            {
                accountBalanceAdd = value;
                OnPropertyChanged("AccountBalanceAdd");
            }
        }

        private string rechargeBalanceAdd;

        public string RechargeBalanceAdd
        {
            get { return rechargeBalanceAdd; }
            set
            {
                rechargeBalanceAdd = value;
                OnPropertyChanged("RechargeBalanceAdd");
            }
        }

        private string giftBalanceAdd;

        public string GiftBalanceAdd
        {
            get { return giftBalanceAdd; }
            set
            {
                giftBalanceAdd = value;
                OnPropertyChanged("GiftBalanceAdd");
            }
        }

        /// <summary>
        /// Has no initializer, so it starts as Visibility.Visible, the enum's zero value. It is a
        /// Visibility here, unlike QueryVip's bool of the same name.
        /// </summary>
        private Visibility showGiftBalance;

        public Visibility ShowGiftBalance
        {
            get { return showGiftBalance; }
            set
            {
                showGiftBalance = value;
                OnPropertyChanged("ShowGiftBalance");
            }
        }

        private string couponsAdd;

        public string CouponsAdd
        {
            get { return couponsAdd; }
            set
            {
                couponsAdd = value;
                OnPropertyChanged("CouponsAdd");
            }
        }

        private string integralAdd;

        public string IntegralAdd
        {
            get { return integralAdd; }
            set
            {
                integralAdd = value;
                OnPropertyChanged("IntegralAdd");
            }
        }

        private bool isShowListPage;

        public bool IsShowListPage
        {
            get { return isShowListPage; }
            set
            {
                isShowListPage = value;
                OnPropertyChanged("IsShowListPage");
            }
        }


        /// <summary>
        /// Paging starts at page 1 of 1 with 8 items per page. Nothing here clamps CurrentListPage
        /// or derives TotalListPage from PlanList: with 17 plans at 8 per page, the caller must set
        /// TotalListPage to 3 itself.
        /// </summary>
        private int currentListPage = 1;

        public int CurrentListPage
        {
            get { return currentListPage; }
            set
            {
                currentListPage = value;
                OnPropertyChanged("CurrentListPage");
            }
        }

        private int totalListPage = 1;

        public int TotalListPage
        {
            get { return totalListPage; }
            set
            {
                totalListPage = value;
                OnPropertyChanged("TotalListPage");
            }
        }

        private int pageListSize = 8;

        public int PageListSize
        {
            get { return pageListSize; }
            set
            {
                pageListSize = value;
                OnPropertyChanged("PageListSize");
            }
        }

        private bool showRecharges = true;

        public bool ShowRecharges
        {
            get { return showRecharges; }
            set
            {
                showRecharges = value;
                OnPropertyChanged("ShowRecharges");
            }
        }

        /// <summary>
        /// Starts true, so the custom tab counts as active until something changes it.
        /// </summary>
        private bool is_custom_tab = true;

        public bool Is_custom_tab
        {
            get { return is_custom_tab; }
            set
            {
                is_custom_tab = value;
                OnPropertyChanged("Is_custom_tab");
            }
        }

        private string msg = Lang.tip_input_charge_vip;

        public string Msg
        {
            get { return msg; }
            set
            {
                msg = value;
                OnPropertyChanged("Msg");
            }
        }

        /// <summary>
        /// ShowVipInfo and ShowErrorIcon start Collapsed, so they take no layout space until they
        /// are shown.
        /// </summary>
        private Visibility showVipInfo = Visibility.Collapsed;

        public Visibility ShowVipInfo
        {
            get { return showVipInfo; }
            set
            {
                showVipInfo = value;
                OnPropertyChanged("ShowVipInfo");
            }
        }

        private Visibility showErrorIcon = Visibility.Collapsed;

        public Visibility ShowErrorIcon
        {
            get { return showErrorIcon; }
            set
            {
                showErrorIcon = value;
                OnPropertyChanged("ShowErrorIcon");
            }
        }

        /// <summary>
        /// Has no initializer, so it starts Visible; ShowGivingVis below also starts Visible.
        /// </summary>
        private Visibility showPlanMsg;

        public Visibility ShowPlanMsg
        {
            get { return showPlanMsg; }
            set
            {
                showPlanMsg = value;
                OnPropertyChanged("ShowPlanMsg");
            }
        }

        private bool _showNegativeRadioBtn;

        public bool ShowNegativeRadioBtn
        {
            get { return _showNegativeRadioBtn; }
            set
            {
                _showNegativeRadioBtn = value;
                OnPropertyChanged("ShowNegativeRadioBtn");
            }
        }

        private bool _negativeRadioBtnCheck;

        public bool NegativeRadioBtnCheck
        {
            get { return _negativeRadioBtnCheck; }
            set
            {
                _negativeRadioBtnCheck = value;
                OnPropertyChanged("NegativeRadioBtnCheck");
            }
        }

        private bool _showHotkey;

        public bool ShowHotkey
        {
            get { return _showHotkey; }
            set
            {
                _showHotkey = value;
                OnPropertyChanged("ShowHotkey");
            }
        }

        private bool _showTip;

        public bool ShowTip
        {
            get { return _showTip; }
            set
            {
                _showTip = value;
                OnPropertyChanged("ShowTip");
            }
        }

        /// <summary>
        /// Starts true, while IsCustomRecharge starts false; nothing here keeps the two in step.
        /// </summary>
        private bool _isRecharge = true;

        public bool IsRecharge
        {
            get { return _isRecharge; }
            set
            {
                _isRecharge = value;
                OnPropertyChanged("IsRecharge");
            }
        }

        private bool _isCustomRecharge = false;

        public bool IsCustomRecharge
        {
            get { return _isCustomRecharge; }
            set
            {
                _isCustomRecharge = value;
                OnPropertyChanged("IsCustomRecharge");
            }
        }

        private string _rechargeMoney;

        /// <summary>
        /// Raises two notices, one for RechargeMoney and one for the computed CustomTip; dropping
        /// the second would leave the tip showing the old amount.
        /// </summary>
        public string RechargeMoney
        {
            get { return _rechargeMoney; }
            set
            {
                _rechargeMoney = value;
                OnPropertyChanged("RechargeMoney");
                OnPropertyChanged("CustomTip");
            }
        }

        private string _rechargeMoney_Error;

        /// <summary>
        /// Only stored and announced. Nothing in this class checks RechargeMoney or fills in this
        /// error text, and the same holds for GivingMoney_Error.
        /// </summary>
        public string RechargeMoney_Error
        {
            get { return _rechargeMoney_Error; }
            set
            {
                _rechargeMoney_Error = value;
                OnPropertyChanged("RechargeMoney_Error");
            }
        }

        private string _givingMoney;

        /// <summary>
        /// Like RechargeMoney, this setter also announces CustomTip so the tip follows the bonus
        /// amount.
        /// </summary>
        public string GivingMoney
        {
            get { return _givingMoney; }
            set
            {
                _givingMoney = value;
                OnPropertyChanged("GivingMoney");
                OnPropertyChanged("CustomTip");
            }
        }

        private string _givingMoney_Error;

        public string GivingMoney_Error
        {
            get { return _givingMoney_Error; }
            set
            {
                _givingMoney_Error = value;
                OnPropertyChanged("GivingMoney_Error");
            }
        }

        private string _rechargeBorderBrush = Application.Current.Resources["BlockMainBackBrush"].ToString();

        public string RechargeBorderBrush
        {
            get { return _rechargeBorderBrush; }
            set
            {
                _rechargeBorderBrush = value;
                OnPropertyChanged("RechargeBorderBrush");
            }
        }


        private Visibility _showGivingVis;

        public Visibility ShowGivingVis
        {
            get { return _showGivingVis; }
            set
            {
                _showGivingVis = value;
                OnPropertyChanged("ShowGivingVis");
            }
        }


        /// <summary>
        /// A star length: the row gets 3.4 shares of the space left after fixed and auto rows, in
        /// proportion to the other star rows.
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

        private bool isRechargeListOperator = true;

        public bool IsRechargeListOperator
        {
            get { return isRechargeListOperator; }
            set
            {
                isRechargeListOperator = value;
                OnPropertyChanged("IsRechargeListOperator");
            }
        }

        private int second = 5;

        /// <summary>
        /// Starts at 5. It is a separate value from RechargeLoadingModel.Second, and nothing here
        /// counts it down.
        /// </summary>
        public int Second
        {
            get { return second; }
            set
            {
                second = value;
                OnPropertyChanged("Second");
            }
        }

        private Visibility showLoading = Visibility.Hidden;

        public Visibility ShowLoading
        {
            get { return showLoading; }
            set
            {
                showLoading = value;
                OnPropertyChanged("ShowLoading");
            }
        }

        private bool isShowTip;

        public bool IsShowTip
        {
            get { return isShowTip; }
            set
            {
                isShowTip = value;
                OnPropertyChanged("IsShowTip");
            }
        }

        private string tipTxt;

        public string TipTxt
        {
            get { return tipTxt; }
            set
            {
                tipTxt = value;
                OnPropertyChanged("TipTxt");
            }
        }

        private string icon;

        public string Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                OnPropertyChanged("Icon");
            }
        }

        private IconTypes iconType;

        /// <summary>
        /// Sets Icon through its property before storing iconType, so the Icon notice goes out
        /// before the IconType notice. Setting Icon directly does not change IconType.
        /// </summary>
        public IconTypes IconType
        {
            get { return iconType; }
            set
            {
                Icon = EnumHelper.GetEnumDescription<IconTypes>(value);
                iconType = value;
                OnPropertyChanged("IconType");
            }
        }

        #endregion
    }
}
