/*
 * Holds the bindable state of a member-card dialog: card member details, two input fields each
 * with an error text and a quick-key value, a numeric input pattern, button and wait flags, and
 * colours and icons taken from application resources. Each property stores its value and calls
 * OnPropertyChanged with its own name, and no setter changes any other property. Several defaults
 * are read at construction from Lang and from Application.Current.Resources. The model can
 * therefore be created only once the application object and those resource keys exist.
 */
using K.CashierModule.Models.Dialogs.ChangeICCard;
using K.Controls.Properties;
using K.Core.Models;
using System.Windows;
using System.Windows.Media;

namespace K.CashierModule.Models.Dialogs.Vip
{
    public class VipInfoChangeModel : BaseModel
    {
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
        public string OperSuccessIcon
        {
            get
            {
                return operSuccessIcon;
            }
            set
            {
                operSuccessIcon = value;
                OnPropertyChanged("OperSuccessIcon");
            }
        }
        /// <summary>
        /// 调整状态提示Str
        /// </summary>
        public string TextStr
        {
            get
            {
                return textStr;
            }
            set
            {
                textStr = value;
                OnPropertyChanged("TextStr");
            }
        }
        /// <summary>
        /// isFrist starts true. Unlike VipIntegrAldjustModel, this class has no setter that clears
        /// it as a side effect.
        /// </summary>
        public bool IsFrist
        {
            get
            {
                return isFrist;
            }
            set
            {
                isFrist = value;
                OnPropertyChanged("IsFrist");
            }
        }

        public string Is_refund_card_vip
        {
            get
            {
                return is_refund_card_vip;
            }
            set
            {
                is_refund_card_vip = value;
                OnPropertyChanged("Is_refund_card_vip");
            }
        }
        /// <summary>
        /// KeyIcon holds the resource object itself as an ImageSource. The brush properties further
        /// down hold only the string form of their resources.
        /// </summary>
        public ImageSource KeyIcon
        {
            get
            {
                return _keyIcon;
            }
            set
            {
                _keyIcon = value;
                OnPropertyChanged("KeyIcon");
            }
        }
        public bool IsShowReadCard
        {
            get
            {
                return isShowReadCard;
            }
            set
            {
                isShowReadCard = value;
                OnPropertyChanged("IsShowReadCard");
            }
        }
        public bool IsComplete
        {
            get
            {
                return isComplete;
            }
            set
            {
                isComplete = value;
                OnPropertyChanged("IsComplete");
            }
        }
        public bool IsShowRefundCardVipBtn
        {
            get
            {
                return isShowRefundCardVipBtn;
            }
            set
            {
                isShowRefundCardVipBtn = value;
                OnPropertyChanged("IsShowRefundCardVipBtn");
            }
        }
        /// <summary>
        /// RefundCardVipBtnCheck and IsShowRefundCardVipBtn are independent; setting one never
        /// changes the other.
        /// </summary>
        public bool RefundCardVipBtnCheck
        {
            get
            {
                return refundCardVipBtnCheck;
            }
            set
            {
                refundCardVipBtnCheck = value;
                OnPropertyChanged("RefundCardVipBtnCheck");
            }
        }
        public string TipMsg
        {
            get
            {
                return tipMsg;
            }
            set
            {
                tipMsg = value;
                OnPropertyChanged("TipMsg");
            }
        }

        /// <summary>
        /// 调整金额提示信息
        /// </summary>
        public string DataText
        {
            get
            {
                return dataText;
            }
            set
            {
                dataText = value;
                OnPropertyChanged("DataText");
            }
        }
        /// <summary>
        /// The setters for DataTxtInput and DataTxtInputErr do not validate anything. Setting the
        /// input neither tests it against RegexStr nor fills the error text.
        /// </summary>
        public string DataTxtInput
        {
            get
            {
                return dataTxtInput;
            }
            set
            {
                dataTxtInput = value;
                OnPropertyChanged("DataTxtInput");
            }
        }
        public string DataTxtInputErr
        {
            get
            {
                return dataTxtInputErr;
            }
            set
            {
                dataTxtInputErr = value;
                OnPropertyChanged("DataTxtInputErr");
            }
        }
        /// <summary>
        /// Quickey1 and IsShowQuickey1 are set separately, so a quick-key value can be present
        /// while its flag is false. The same holds for Quickey2.
        /// </summary>
        public string Quickey1
        {
            get
            {
                return quickey1;
            }
            set
            {
                quickey1 = value;
                OnPropertyChanged("Quickey1");
            }
        }

        public bool IsShowQuickey1
        {
            get
            {
                return isShowQuickey1;
            }
            set
            {
                isShowQuickey1 = value;
                OnPropertyChanged("IsShowQuickey1");
            }
        }

        /// <summary>
        /// 退款方式提示信息
        /// </summary>
        public string QueryText
        {
            get
            {
                return queryText;
            }
            set
            {
                queryText = value;
                OnPropertyChanged("QueryText");
            }
        }
        public string QueryTxtInput
        {
            get
            {
                return queryTxtInput;
            }
            set
            {
                queryTxtInput = value;
                OnPropertyChanged("QueryTxtInput");
            }
        }
        public string QueryTxtInputErr
        {
            get
            {
                return queryTxtInputErr;
            }
            set
            {
                queryTxtInputErr = value;
                OnPropertyChanged("QueryTxtInputErr");
            }
        }
        public string RegexStr
        {
            get
            {
                return regexStr;
            }
            set
            {
                regexStr = value;
                OnPropertyChanged("RegexStr");
            }
        }
        public string Quickey2
        {
            get
            {
                return quickey2;
            }
            set
            {
                quickey2 = value;
                OnPropertyChanged("Quickey2");
            }
        }

        public bool IsShowQuickey2
        {
            get
            {
                return isShowQuickey2;
            }
            set
            {
                isShowQuickey2 = value;
                OnPropertyChanged("IsShowQuickey2");
            }
        }

        public bool IsInputChinaText
        {
            get
            {
                return isInputChinaText;
            }
            set
            {
                isInputChinaText = value;
                OnPropertyChanged("IsInputChinaText");
            }
        }
        public string TxtInput
        {
            get
            {
                return txtInput;
            }
            set
            {
                txtInput = value;
                OnPropertyChanged("TxtInput");
            }
        }
        public string TxtWidth
        {
            get
            {
                return txtWidth;
            }
            set
            {
                txtWidth = value;
                OnPropertyChanged("TxtWidth");
            }
        }
        /// <summary>
        /// QueryOperator is a public field, not a property, so assigning it raises no change
        /// notification. It starts as the string "0".
        /// </summary>
        public string QueryOperator = "0";

        public bool IsEnableRead
        {
            get
            {
                return isEnableRead;
            }
            set
            {
                isEnableRead = value;
                OnPropertyChanged("IsEnableRead");
            }
        }
        public bool IsEnableRefunVip
        {
            get
            {
                return isEnableRefunVip;
            }
            set
            {
                isEnableRefunVip = value;
                OnPropertyChanged("IsEnableRefunVip");
            }
        }

        public bool IsShowChangeBtn
        {
            get
            {
                return isShowChangeBtn;
            }
            set
            {
                isShowChangeBtn = value;
                OnPropertyChanged("IsShowChangeBtn");
            }
        }

        /// <summary>
        /// 键盘
        /// </summary>
        public bool IsShowKeyBoard
        {
            get
            {
                return isShowKeyBoard;
            }
            set
            {
                isShowKeyBoard = value;
                OnPropertyChanged("IsShowKeyBoard");
            }
        }
        /// <summary>
        ///  Explain  展示侧信息
        /// </summary>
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
        /// BtnText and IsBtnUse are separate. Changing the text does not change IsBtnUse, which
        /// starts false.
        /// </summary>
        public string BtnText
        {
            get { return btnText; }
            set
            {
                btnText = value;
                OnPropertyChanged("BtnText");
            }
        }

        public bool IsBtnUse
        {
            get { return isBtnUse; }
            set
            {
                isBtnUse = value;
                OnPropertyChanged("IsBtnUse");
            }
        }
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
        /// CardBorderBrush, EnterBackBrush and EnterForBrush are strings, not Brush objects. Their
        /// defaults are the ToString result of application resources.
        /// </summary>
        public string CardBorderBrush
        {
            get { return _CardBorderBrush; }
            set
            {
                _CardBorderBrush = value;
                OnPropertyChanged("CardBorderBrush");
            }
        }
        public string EnterBackBrush
        {
            get { return enterBackBrush; }
            set
            {
                enterBackBrush = value;
                OnPropertyChanged("EnterBackBrush");
            }
        }
        public string EnterForBrush
        {
            get { return enterForBrush; }
            set
            {
                enterForBrush = value;
                OnPropertyChanged("EnterForBrush");
            }
        }

        /// <summary>
        /// Icon defaults to a relative pack path into a component assembly's Images folder. It is
        /// separate from OperSuccessIcon, which is read from resources.
        /// </summary>
        public string Icon
        {
            get { return icon; }
            set
            {
                icon = value;
                OnPropertyChanged("Icon");
            }
        }

        public CardVipInfo Vip
        {
            get { return vip; }
            set
            {
                vip = value;
                OnPropertyChanged("Vip");
            }
        }

        public Thickness VipMargin
        {
            get { return vipMargin; }
            set
            {
                vipMargin = value;
                OnPropertyChanged("VipMargin");
            }
        }

        /// <summary>
        /// title, textStr, dataText and queryText take their first values from Lang when the model
        /// is constructed. A later change in Lang does not reach an existing model unless these
        /// properties are set again.
        /// </summary>
        private string title = Lang.label_return_card;
        /// <summary>
        /// These resource lookups run during construction and need a non-null Application.Current.
        /// A missing key makes the indexer return null, and calling ToString on that null throws.
        /// So the model cannot be built without the OperSuccessIcon key and the three brush keys.
        /// </summary>
        private string operSuccessIcon = Application.Current.Resources["OperSuccessIcon"].ToString();

        private string textStr = Lang.label_card_return_details;

        private bool isFrist = true;

        private string is_refund_card_vip;
        /// <summary>
        /// This is a direct cast, so a missing key leaves KeyIcon null, while a resource of another
        /// type throws InvalidCastException.
        /// </summary>
        private ImageSource _keyIcon = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
        private bool isShowReadCard;
        private bool isComplete;
        private bool isShowRefundCardVipBtn;
        private bool refundCardVipBtnCheck;
        private string tipMsg;
        private string dataText = Lang.label_return_balance;
        private string dataTxtInput;
        private string dataTxtInputErr;
        private string quickey1;
        private bool isShowQuickey1;
        private string queryText = Lang.label_refund_change;
        private string queryTxtInput;
        private string queryTxtInputErr;
        /// <summary>
        /// The pattern accepts a whole part of 0, or 1 to 5 digits without a leading zero, then
        /// optionally a lone dot or a dot with one or two digits. For example, "0", "12." and
        /// "99999.99" match, while "012", "123456", "1.234" and the empty string do not.
        /// </summary>
        private string regexStr = @"^([1-9]\d{0,4}|0)([.]?|(\.\d{1,2})?)$";
        private string quickey2;
        private bool isShowQuickey2;
        /// <summary>
        /// isInputChinaText, isEnableRead, isEnableRefunVip, isShowChangeBtn and isFrist start
        /// true; every other bool field here starts false.
        /// </summary>
        private bool isInputChinaText = true;
        private string txtInput;
        /// <summary>
        /// TxtWidth is text here ("516"), while VipIntegrAldjustModel.TxtWidth is a double, so the
        /// two cannot be assigned the same value type.
        /// </summary>
        private string txtWidth = "516";
        private bool isEnableRead = true;
        private bool isEnableRefunVip = true;
        private bool isShowChangeBtn = true;
        /// <summary>
        /// msg and btnText start as empty strings, while the other text fields without a Lang or
        /// resource default start null.
        /// </summary>
        private string msg = "";
        private string btnText = "";
        private bool isShowKeyBoard;
        private bool isBtnUse;
        private bool isShowWait;
        private string _CardBorderBrush = Application.Current.Resources["BlockMainBackBrush"].ToString();
        private string enterBackBrush = Application.Current.Resources["BlockSecondBackBrush"].ToString();
        private string enterForBrush = Application.Current.Resources["CommonDescBrush"].ToString();
        private string icon = "/TelsaTia.CashierModule;component/Images/opersuccessicon.png";

        /// <summary>
        /// vip is created at construction, so Vip is non-null until a caller assigns null, and
        /// bindings to its members read that object's defaults.
        /// </summary>
        private CardVipInfo vip = new CardVipInfo();

        /// <summary>
        /// Thickness takes left, top, right and bottom in that order, so the default is a top
        /// margin of 16 with zero on the other sides.
        /// </summary>
        private Thickness vipMargin = new Thickness(0, 16, 0, 0);

    }
}
