/*
 * Holds everything a tips dialog binds to: icon, title, message, button captions, a logo flag, the
 * confirm label, a block of payment failure lines, a price change flag and its text, a short item
 * list, and a loading indicator with its text and countdown. Each notifying setter stores the
 * value, then raises OnPropertyChanged. The view model fills most of these from dialog parameters
 * each time the dialog opens.
 */
using K.Core.Models;
using K.Core.Common;
using K.Core.Tools;
using System.Collections.ObjectModel;
using System.Windows;

namespace K.WindowShell.Models.Dialogs
{
    public class TipsModel : BaseModel
    {
        /// <summary>
        /// A plain auto-property with no change notification, so a view bound to it will not see
        /// later changes.
        /// </summary>
        public string ActionEventType { get; set; }

        private string icon;

        public string Icon
        {
            get { return icon; }
            set { icon = value; OnPropertyChanged(nameof(Icon)); }
        }

        private IconTypes iconType;



        public IconTypes IconType
        {
            get { return iconType; }
            // Icon is set from EnumHelper.GetEnumDescription before the field is stored, so both
            // Icon and IconType raise notifications.
            set { Icon = EnumHelper.GetEnumDescription(value); iconType = value; OnPropertyChanged(nameof(IconType)); }
        }

        private string title;

        public string Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged(nameof(Title)); }
        }

        private string message;
        public string Message
        {
            get { return message; }
            set { message = value; OnPropertyChanged(nameof(Message)); }
        }

        /// <summary>
        /// 备用
        /// </summary>
        private ObservableCollection<string> btnInfos = new ObservableCollection<string>();

        /// <summary>
        /// Unlike in ConfirmDialogModel, the button entries here are plain strings; the view model
        /// adds one for each "#"-separated piece of the text parameter.
        /// </summary>
        public ObservableCollection<string> BtnInfos
        {
            get { return btnInfos; }
            set { btnInfos = value; OnPropertyChanged(nameof(BtnInfos)); }
        }

        private string text;
        public string Text
        {
            get { return text; }
            set { text = value; OnPropertyChanged(nameof(Text)); }
        }

        private bool isShowLogo;

        public bool IsShowLogo
        {
            get { return isShowLogo; }
            set { isShowLogo = value; OnPropertyChanged(nameof(IsShowLogo)); }
        }

        /// <summary>
        /// The view model resets this on every open, either to the EnterKeyText parameter or back
        /// to "Enter".
        /// </summary>
        private string enterKeyText = "Enter";
        public string EnterKeyText
        {
            get { return enterKeyText; }
            set { enterKeyText = value; OnPropertyChanged(nameof(EnterKeyText)); }
        }

        #region 用于多币种支付的remark展示
        
        /// <summary>
        /// True when the "isgift" parameter is not blank. The five PayFailMsg properties below hold
        /// its lines, and PayFailMsg2 and PayFailMsg4 get the currency symbol put in front.
        /// </summary>
        private bool _isGiftPay;
        public bool IsGiftPay
        {
            get { return _isGiftPay; }
            set { _isGiftPay = value; OnPropertyChanged(nameof(IsGiftPay)); }
        }

        private string _payFailMsg;

        public string PayFailMsg
        {
            get { return _payFailMsg; }
            set { _payFailMsg = value; OnPropertyChanged(nameof(PayFailMsg)); }
        }

        private string _payFailMsg2;

        public string PayFailMsg2
        {
            get { return _payFailMsg2; }
            set { _payFailMsg2 = value; OnPropertyChanged(nameof(PayFailMsg2)); }
        }

        private string _payFailMsg3;

        public string PayFailMsg3
        {
            get { return _payFailMsg3; }
            set { _payFailMsg3 = value; OnPropertyChanged(nameof(PayFailMsg3)); }
        }

        private string _payFailMsg4;

        public string PayFailMsg4
        {
            get { return _payFailMsg4; }
            set { _payFailMsg4 = value; OnPropertyChanged(nameof(PayFailMsg4)); }
        }
        private string _payFailMsg5;

        public string PayFailMsg5
        {
            get { return _payFailMsg5; }
            set { _payFailMsg5 = value; OnPropertyChanged(nameof(PayFailMsg5)); }
        }
        #endregion

        /// <summary>
        /// Set when the "ischangprice" parameter is not blank; ChangePriceStr holds the
        /// "changpricevalue" parameter.
        /// </summary>
        private bool _isChangePrice;

        public bool IsChangePrice
        {
            get { return _isChangePrice; }
            set { _isChangePrice = value; OnPropertyChanged(nameof(IsChangePrice)); }
        }
        private string _changePriceStr;

        public string ChangePriceStr
        {
            get { return _changePriceStr; }
            set { _changePriceStr = value; OnPropertyChanged(nameof(ChangePriceStr)); }
        }

        private ObservableCollection<string> itemList = new ObservableCollection<string>();

        /// <summary>
        /// When items arrive, the view model replaces this with a new collection, so this setter's
        /// notification is what makes the view show them. It holds at most four entries: three
        /// items plus "......".
        /// </summary>
        public ObservableCollection<string> ItemList
        {
            get { return itemList; }
            set { itemList = value; OnPropertyChanged(nameof(ItemList)); }
        }

        private bool showItemList;

        public bool ShowItemList
        {
            get { return showItemList; }
            set { showItemList = value; OnPropertyChanged(nameof(ShowItemList)); }
        }

        /// <summary>
        /// Starts Hidden, which in WPF keeps the element's layout space while not drawing it.
        /// </summary>
        private Visibility showLoading = Visibility.Hidden;


        public Visibility ShowLoading
        {
            get { return showLoading; }
            set { showLoading = value; OnPropertyChanged(nameof(ShowLoading)); }
        }

        private string loadStr = "正在核对中...";


        public string LoadStr
        {
            get { return loadStr; }
            set { loadStr = value; OnPropertyChanged(nameof(LoadStr)); }
        }


        /// <summary>
        /// Kept as a string, so any code that counts down must convert it to and from a number.
        /// </summary>
        private string loadSeconds = "15";//倒计时


        public string LoadSeconds
        {
            get { return loadSeconds; }
            set { loadSeconds = value; OnPropertyChanged(nameof(LoadSeconds)); }
        }
    }
}
