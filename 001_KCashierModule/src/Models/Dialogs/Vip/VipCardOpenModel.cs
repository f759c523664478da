/*
 * Holds the state of the open-member-card dialog: keyboard and read-card flags, field errors,
 * gender and birthday, query and message texts, layout values, and the member type list and
 * choice. It also holds two nested objects: AddVipInfo for the new card's inputs and VipInfo for a
 * member's account figures. Most setters store the value and raise OnPropertyChanged with the
 * property's name, but a few are linked: setting PwdError or ShowPwdError can change the other,
 * and any write to IsShowQuery also clears IsFrist. VIPTypeList, SelectVIPType, IsWrteCard and
 * QueryOperator raise nothing when changed. Resource-backed defaults are read at construction, so
 * Application.Current must be available.
 */
using K.Controls.Properties;
using K.Core.Common;
using K.Core.Models;
using K.Model.Responses;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace K.CashierModule.Models.Dialogs.Vip
{
    public class VipCardOpenModel : BaseModel
    {
        public VipCardOpenModel()
        {
        }

        /// <summary>
        /// The resource is cast to ImageSource, so a resource of another type throws
        /// InvalidCastException at construction. A missing key simply leaves the icon null.
        /// </summary>
        private ImageSource keyImageBack = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];

        public ImageSource KeyImageBack
        {
            get { return keyImageBack; }
            set
            {
                keyImageBack = value;
                OnPropertyChanged("KeyImageBack");
            }
        }


        /// <summary>
        /// The default title comes from the localized label; assigning Title later replaces it.
        /// </summary>
        private string title = Lang.label_open_member_card;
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
        /// ShowKeyboard starts true, so the keyboard is shown until something turns it off.
        /// </summary>
        private bool _showKeyboard = true;

        public bool ShowKeyboard
        {
            get { return _showKeyboard; }
            set
            {
                _showKeyboard = value;
                OnPropertyChanged("ShowKeyboard");
            }
        }

        /// <summary>
        /// IsCheckM defaults to false and IsCheckG to true. This class does not keep the two flags
        /// exclusive, so setting one leaves the other unchanged.
        /// </summary>
        private bool _isCheckM;

        public bool IsCheckM
        {
            get { return _isCheckM; }
            set
            {
                _isCheckM = value;
                OnPropertyChanged("IsCheckM");
            }
        }

        private bool _isCheckG = true;

        public bool IsCheckG
        {
            get { return _isCheckG; }
            set
            {
                _isCheckG = value;
                OnPropertyChanged("IsCheckG");
            }
        }

        
        /// <summary>
        /// The phone and name errors are plain texts with no show flag, unlike the password error
        /// below.
        /// </summary>
        private string _phontError;

        public string PhontError
        {
            get { return _phontError; }
            set
            {
                _phontError = value;
                OnPropertyChanged("PhontError");
            }
        }

        private string _nameError;

        public string NameError
        {
            get { return _nameError; }
            set
            {
                _nameError = value;
                OnPropertyChanged("NameError");
            }
        }

        /// <summary>
        /// The password error text is paired with ShowPwdError: together the two setters keep a
        /// non-empty error visible and a hidden error empty.
        /// </summary>
        private string _pwdError;

        public string PwdError
        {
            get { return _pwdError; }
            set
            {
                _pwdError = value;
                // Only a non-empty text forces ShowPwdError on; assigning null or an empty string
                // leaves ShowPwdError unchanged. Trace for "x": the field is set, then
                // ShowPwdError becomes true. Its setter skips the clear because the flag is true
                // and raises ShowPwdError, and then PwdError is raised.
                if (!string.IsNullOrEmpty(_pwdError))
                {
                    ShowPwdError = true;
                }
                OnPropertyChanged("PwdError");
            }
        }

        private bool _showPwdError;

        public bool ShowPwdError
        {
            get { return _showPwdError; }
            set
            {
                _showPwdError = value;
                // The getter reads the field just assigned, so false here means the flag is now
                // off, and the error text is cleared. The recursion ends because PwdError = null
                // fails the non-empty test and does not touch ShowPwdError again. When set to
                // false, PwdError is raised first and ShowPwdError second. Setting true keeps any
                // existing text.
                if (!ShowPwdError)
                {
                    PwdError = null;
                }
                OnPropertyChanged("ShowPwdError");
            }
        }

        /// <summary>
        /// Gender and birthday are kept as strings, with no format check here.
        /// </summary>
        private string _vIPGender;

        /// <summary>
        /// 会员性别
        /// </summary>
        public string VIPGender
        {
            get { return _vIPGender; }
            set
            {
                _vIPGender = value;
                OnPropertyChanged("VIPGender");
            }
        }

        private string _vIPBirthday;
        /// <summary>
        /// 会员生日
        /// </summary>
        public string VIPBirthday
        {
            get { return _vIPBirthday; }
            set
            {
                _vIPBirthday = value;
                OnPropertyChanged("VIPBirthday");
            }
        }
       

        private bool isShowReadCard = false;

        public bool IsShowReadCard
        {
            get { return isShowReadCard; }
            set
            {
                isShowReadCard = value;
                OnPropertyChanged("IsShowReadCard");
            }
        }

        /// <summary>
        /// IsFrist starts true and becomes false on the first write to IsShowQuery, whatever value
        /// is written.
        /// </summary>
        private bool isFrist = true;

        public bool IsFrist
        {
            get { return isFrist; }
            set
            {
                isFrist = value;
                OnPropertyChanged("IsFrist");
            }
        }

        private bool isComplete = false;

        public bool IsComplete
        {
            get { return isComplete; }
            set
            {
                isComplete = value;
                OnPropertyChanged("IsComplete");
            }
        }

        /// <summary>
        /// Read from the OperSuccessIcon resource at construction and kept as ToString text; a
        /// missing key makes construction throw.
        /// </summary>
        private string operSuccessIcon = Application.Current.Resources["OperSuccessIcon"].ToString();

        public string OperSuccessIcon
        {
            get { return operSuccessIcon; }
            set
            {
                operSuccessIcon = value;
                OnPropertyChanged("OperSuccessIcon");
            }
        }

        /// <summary>
        /// Starts true through the field initializer, which bypasses the setter, so IsFrist stays
        /// true until the first real assignment.
        /// </summary>
        private bool isShowQuery = true;

        public bool IsShowQuery
        {
            get { return isShowQuery; }
            set
            {
                isShowQuery = value;
                // Runs on every write, even one that assigns true again, and raises IsFrist before
                // IsShowQuery. Once IsFrist is false, nothing in this class sets it back to true.
                IsFrist = false;
                OnPropertyChanged("IsShowQuery");
            }
        }




        private string queryTxt;

        public string QueryTxt
        {
            get { return queryTxt; }
            set
            {
                queryTxt = value;
                OnPropertyChanged("QueryTxt");
            }
        }


        private string queryTxtErr;

        public string QueryTxtErr
        {
            get { return queryTxtErr; }
            set
            {
                queryTxtErr = value;
                OnPropertyChanged("QueryTxtErr");
            }
        }


        /// <summary>
        /// A public field defaulting to "0", not a property: WPF bindings cannot target it, and
        /// changes to it raise no notification.
        /// </summary>
        public string QueryOperator = "0";


        private string txtInput;

        public string TxtInput
        {
            get { return txtInput; }
            set
            {
                txtInput = value;
                OnPropertyChanged("TxtInput");
            }
        }

        /// <summary>
        /// RightMsg and RightMsg1 are independent texts; nothing here sets one from the other.
        /// </summary>
        private string rightMsg;

        public string RightMsg
        {
            get { return rightMsg; }
            set
            {
                rightMsg = value;
                OnPropertyChanged("RightMsg");
            }
        }

        private string rightMsg1;

        public string RightMsg1
        {
            get { return rightMsg1; }
            set
            {
                rightMsg1 = value;
                OnPropertyChanged("RightMsg1");
            }
        }

        
        
        /// <summary>
        /// ShowTypeError starts false and is not tied to SelectVIPType; it changes only when set
        /// explicitly.
        /// </summary>
        private bool showTypeError = false;

        public bool ShowTypeError
        {
            get { return showTypeError; }
            set
            {
                showTypeError = value;
                OnPropertyChanged("ShowTypeError");
            }
        }

        /// <summary>
        /// IsOldVipCardOpen and IsReadOnlyPwd default to false, while IsFocusable and ShowTxtMsg
        /// default to true. None of these setters touches another property.
        /// </summary>
        private bool isOldVipCardOpen = false;

        public bool IsOldVipCardOpen
        {
            get { return isOldVipCardOpen; }
            set
            {
                isOldVipCardOpen = value;
                OnPropertyChanged("IsOldVipCardOpen");
            }
        }

        private bool isReadOnlyPwd = false;

        public bool IsReadOnlyPwd
        {
            get { return isReadOnlyPwd; }
            set
            {
                isReadOnlyPwd = value;
                OnPropertyChanged("IsReadOnlyPwd");
            }
        }

        private bool isFocusable = true;

        public bool IsFocusable
        {
            get { return isFocusable; }
            set
            {
                isFocusable = value;
                OnPropertyChanged("IsFocusable");
            }
        }

        private bool showTxtMsg = true;

        public bool ShowTxtMsg
        {
            get { return showTxtMsg; }
            set
            {
                showTxtMsg = value;
                OnPropertyChanged("ShowTxtMsg");
            }
        }

        /// <summary>
        /// CardNoWidth defaults to 310 and, like FontSize40_30, is not recalculated from the card
        /// number in this class.
        /// </summary>
        private double cardNoWidth = 310;

        public double CardNoWidth
        {
            get { return cardNoWidth; }
            set
            {
                cardNoWidth = value;
                OnPropertyChanged("CardNoWidth");
            }
        }

        /// <summary>
        /// VIPTypeList and SelectVIPType raise no notification, so replacing either after binding
        /// will not update views. The list starts empty, and the selection starts as a new
        /// CategoriesInfo rather than null.
        /// </summary>
        private List<CategoriesInfo> vipTypeList = new List<CategoriesInfo>();//会员类型列表

        public List<CategoriesInfo> VIPTypeList
        {
            get { return vipTypeList; }
            set { vipTypeList = value; }
        }

        private CategoriesInfo selectVIPType = new CategoriesInfo();//选择的会员类型

        public CategoriesInfo SelectVIPType
        {
            get { return selectVIPType; }
            set { selectVIPType = value; }
        }

        private bool isShowWait;

        public bool IsShowWait
        {
            get { return isShowWait; }
            set
            {
                isShowWait = value;
                OnPropertyChanged("IsShowWait");
            }
        }

        /// <summary>
        /// An auto-property, so setting it raises no notification.
        /// </summary>
        public bool IsWrteCard { get; set; }//是否写卡（没有卡类型的话，开卡时需要写卡），默认否

        /// <summary>
        /// AddVip and VipInfo start as new objects, never null at construction. Replacing one
        /// raises its property, while edits to its fields notify through the nested object's own
        /// setters.
        /// </summary>
        private AddVipInfo addVip = new AddVipInfo();
        public AddVipInfo AddVip
        {
            get { return addVip; }
            set
            {
                addVip = value;
                OnPropertyChanged("AddVip");
            }
        }
        private VipInfo vipInfo = new VipInfo();
        public VipInfo VipInfo
        {
            get { return vipInfo; }
            set
            {
                vipInfo = value;
                OnPropertyChanged("VipInfo");
            }
        }

        /// <summary>
        /// Nothing in this class switches the value to 30; the setter only stores and notifies.
        /// </summary>
        private double fontSize40_30 = 40;//  40 字体，如果填写的会员卡号太长就是30，否则默认是40

        public double FontSize40_30
        {
            get { return fontSize40_30; }
            set
            {
                fontSize40_30 = value;
                OnPropertyChanged("FontSize40_30");
            }
        }
    }

    /// <summary>
    /// Holds the inputs for a new card: number, class, password and its confirmation, phone with a
    /// masked form for queries, name and type code. Values are stored as given; this class does not
    /// compare Psw with ConfirmPsw or derive PhoneConvert from Phone.
    /// </summary>
    public class AddVipInfo : BaseModel
    {
        private string cardNo;

        public string CardNo
        {
            get { return cardNo; }
            set
            {
                cardNo = value;
                OnPropertyChanged("CardNo");
            }
        }

        private string vipClass;

        public string VipClass
        {
            get { return vipClass; }
            set
            {
                vipClass = value;
                OnPropertyChanged("VipClass");
            }
        }

        private string psw;
        public string Psw
        {
            get { return psw; }
            set
            {
                psw = value;
                OnPropertyChanged("Psw");
            }
        }

        private string confirmPsw;
        public string ConfirmPsw
        {
            get { return confirmPsw; }
            set
            {
                confirmPsw = value;
                OnPropertyChanged("ConfirmPsw");
            }
        }

        private string phone;
        public string Phone
        {
            get { return phone; }
            set
            {
                phone = value;
                OnPropertyChanged("Phone");
            }
        }

        private string phoneConvert;
        /// <summary>
        /// 查询用
        /// 手机号脱敏
        /// </summary>
        public string PhoneConvert
        {
            get { return phoneConvert; }
            set
            {
                phoneConvert = value;
                OnPropertyChanged("PhoneConvert");
            }
        }

        private string vipName;
        public string VipName
        {
            get { return vipName; }
            set
            {
                vipName = value;
                OnPropertyChanged("VipName");
            }
        }

        private string vipType;
        /// <summary>
        /// 会员类型Code
        /// </summary>
        public string VIPType
        {
            get { return vipType; }
            set
            {
                vipType = value;
                OnPropertyChanged("VIPType");
            }
        }
    }

    /// <summary>
    /// Holds the account view of one member, with balances, points and coupon count all kept as
    /// strings and not parsed here. VipNo and user_id are plain auto-properties without
    /// notification. ExpirationDate starts as an empty string, while the other texts start null.
    /// </summary>
    public class VipInfo : BaseModel
    {
        private string txtInput;

        public string TxtInput
        {
            get { return txtInput; }
            set
            {
                txtInput = value;
                OnPropertyChanged("TxtInput");
            }
        }

        private string vipLevel;
        public string VipLevel
        {
            get { return vipLevel; }
            set
            {
                vipLevel = value;
                OnPropertyChanged("VipLevel");
            }
        }

        /// <summary>
        /// VipPowers is a List, not an ObservableCollection, so adding items raises nothing; only
        /// assigning a new list notifies a bound view.
        /// </summary>
        private List<string> vipPowers = new List<string>();
        public List<string> VipPowers
        {
            get { return vipPowers; }
            set
            {
                vipPowers = value;
                OnPropertyChanged("VipPowers");
            }
        }

        private string vipName;
        public string VipName
        {
            get { return vipName; }
            set
            {
                vipName = value;
                OnPropertyChanged("VipName");
            }
        }

        private string phone;
        public string Phone
        {
            get { return phone; }
            set
            {
                phone = value;
                OnPropertyChanged("Phone");
            }
        }

        private string cardNo;
        public string CardNo
        {
            get { return cardNo; }
            set
            {
                cardNo = value;
                OnPropertyChanged("CardNo");
            }
        }

        public string VipNo { get; set; }

        private string expirationDate = string.Empty;
        public string ExpirationDate
        {
            get { return expirationDate; }
            set
            {
                expirationDate = value;
                OnPropertyChanged("ExpirationDate");
            }
        }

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

        private string eBalance;
        public string EBalance
        {
            get { return eBalance; }
            set
            {
                eBalance = value;
                OnPropertyChanged("EBalance");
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

        private string changeIntegral;
        public string ChangeIntegral
        {
            get { return changeIntegral; }
            set
            {
                changeIntegral = value;
                OnPropertyChanged("ChangeIntegral");
            }
        }

        private string couponCount;

        public string CouponCount
        {
            get { return couponCount; }
            set
            {
                couponCount = value;
                OnPropertyChanged("CouponCount");
            }
        }

        public string user_id { get; set; }
    }

    /// <summary>
    /// A single bindable name; nothing in this class links it to the string list VipInfo.VipPowers.
    /// </summary>
    public class VipPower : BaseModel
    {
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
    }


}
