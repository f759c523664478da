/*
 * Holds the state of a card-change dialog. It has display flags such as IsShowReadCard,
 * IsShowKeyBoard, IsShowWait, IsShowWriteCardWait and IsShowChangeBtn, and read-only flags for the
 * old and new card inputs. It also holds query texts with their error texts, an operator string, a
 * success icon string and a key image. The read card number and the member details in Vip complete
 * it. Every setter stores the value and then notifies under the literal name. No member updates
 * another, so the dialog code sets each flag it needs in its own order. Two fields start with
 * non-default values: Vip holds a fresh CardVipInfo and IsShowChangeBtn starts true.
 */
using K.Core.Common;
using K.Core.Models;
using System.Windows.Media;

namespace K.CashierModule.Models.Dialogs.ChangeICCard
{
    public class ChangeCardModel : BaseModel
    {
        private bool _isShowReadCard;

        public bool IsShowReadCard
        {
            get { return _isShowReadCard; }
            set { _isShowReadCard = value; OnPropertyChanged("IsShowReadCard"); }
        }

        private bool _isFrist;

        public bool IsFrist
        {
            get { return _isFrist; }
            set { _isFrist = value; OnPropertyChanged("IsFrist"); }
        }

        private IconTypes _iconType;

        public IconTypes IconType
        {
            get { return _iconType; }
            set { _iconType = value; OnPropertyChanged("IconType"); }
        }

        private bool _isComplete;

        public bool IsComplete
        {
            get { return _isComplete; }
            set { _isComplete = value; OnPropertyChanged("IsComplete"); }
        }

        /// <summary>
        /// Each query text has its own error text. Setting a query text does not clear its error,
        /// so an old message stays until it is reset.
        /// </summary>
        private string _queryOldCardTxtErr;

        public string QueryOldCardTxtErr
        {
            get { return _queryOldCardTxtErr; }
            set { _queryOldCardTxtErr = value; OnPropertyChanged("QueryOldCardTxtErr"); }
        }

        private string _queryTxtErr;

        public string QueryTxtErr
        {
            get { return _queryTxtErr; }
            set { _queryTxtErr = value; OnPropertyChanged("QueryTxtErr"); }
        }

        private bool _isShowKeyBoard;

        public bool IsShowKeyBoard
        {
            get { return _isShowKeyBoard; }
            set { _isShowKeyBoard = value; OnPropertyChanged("IsShowKeyBoard"); }
        }

        private string _operSuccessIcon;

        public string OperSuccessIcon
        {
            get { return _operSuccessIcon; }
            set { _operSuccessIcon = value; OnPropertyChanged("OperSuccessIcon"); }
        }

        /// <summary>
        /// An int that stays 0 until the dialog code assigns a size.
        /// </summary>
        private int _fontSize32_24;

        public int FontSize32_24
        {
            get { return _fontSize32_24; }
            set { _fontSize32_24 = value; OnPropertyChanged("FontSize32_24"); }
        }

        private string _queryTxt;

        public string QueryTxt
        {
            get { return _queryTxt; }
            set { _queryTxt = value; OnPropertyChanged("QueryTxt"); }
        }

        private string _queryOperator;

        public string QueryOperator
        {
            get { return _queryOperator; }
            set { _queryOperator = value; OnPropertyChanged("QueryOperator"); }
        }

        private bool _isShowWait;

        public bool IsShowWait
        {
            get { return _isShowWait; }
            set { _isShowWait = value; OnPropertyChanged("IsShowWait"); }
        }

        private string _queryOldCardTxt;

        public string QueryOldCardTxt
        {
            get { return _queryOldCardTxt; }
            set { _queryOldCardTxt = value; OnPropertyChanged("QueryOldCardTxt"); }
        }

        /// <summary>
        /// A nullable bool with three states: null until set, then true or false. Code that tests
        /// it must handle null separately from false.
        /// </summary>
        private bool? _isWrteCard;

        public bool? IsWrteCard
        {
            get { return _isWrteCard; }
            set { _isWrteCard = value; OnPropertyChanged("IsWrteCard"); }
        }

        /// <summary>
        /// Initialized here, so Vip is not null on a new model. Replacing it announces Vip, while
        /// edits to its fields notify on the CardVipInfo itself.
        /// </summary>
        private CardVipInfo _vip = new CardVipInfo();

        public CardVipInfo Vip
        {
            get { return _vip; }
            set { _vip = value; OnPropertyChanged("Vip"); }
        }

        private bool _isBtnUse;

        public bool IsBtnUse
        {
            get { return _isBtnUse; }
            set { _isBtnUse = value; OnPropertyChanged("IsBtnUse"); }
        }

        private bool _isShowWriteCardWait;

        public bool IsShowWriteCardWait
        {
            get { return _isShowWriteCardWait; }
            set { _isShowWriteCardWait = value; OnPropertyChanged("IsShowWriteCardWait"); }
        }

        /// <summary>
        /// Starts true, unlike the other flags, so IsShowChangeBtn reads true before any code
        /// assigns it.
        /// </summary>
        private bool _isShowChangeBtn = true;

        public bool IsShowChangeBtn
        {
            get { return _isShowChangeBtn; }
            set { _isShowChangeBtn = value; OnPropertyChanged("IsShowChangeBtn"); }
        }

        private string _btnText;

        public string BtnText
        {
            get { return _btnText; }
            set { _btnText = value; OnPropertyChanged("BtnText"); }
        }

        /// <summary>
        /// The old-card and new-card read-only flags are independent, and both start false.
        /// </summary>
        private bool _isReadOnly_OldCard;

        public bool IsReadOnly_OldCard
        {
            get { return _isReadOnly_OldCard; }
            set { _isReadOnly_OldCard = value; OnPropertyChanged("IsReadOnly_OldCard"); }
        }

        private bool _isReadOnly_NewCard;

        public bool IsReadOnly_NewCard
        {
            get { return _isReadOnly_NewCard; }
            set { _isReadOnly_NewCard = value; OnPropertyChanged("IsReadOnly_NewCard"); }
        }

        private bool _isEnableRead;

        public bool IsEnableRead
        {
            get { return _isEnableRead; }
            set { _isEnableRead = value; OnPropertyChanged("IsEnableRead"); }
        }

        /// <summary>
        /// A WPF ImageSource that is null until assigned, unlike OperSuccessIcon, which is a
        /// string.
        /// </summary>
        private ImageSource _keyIcon;

        public ImageSource KeyIcon
        {
            get { return _keyIcon; }
            set { _keyIcon = value; OnPropertyChanged("KeyIcon"); }
        }
    
        /// <summary>
        /// ICCardNo is separate from QueryTxt and QueryOldCardTxt. Storing a card number here does
        /// not copy it into either one.
        /// </summary>
        private string _iCCardNo;
        /// <summary>
        /// 读到的卡号（学习读卡号）
        /// </summary>
        public string ICCardNo
        {
            get { return _iCCardNo; }
            set { _iCCardNo = value; OnPropertyChanged("ICCardNo"); }
        }
    }
}
