/*
 * Backs the authorization dialog's bindings: credentials, an auth type and value, a tip line, card
 * and login flags, border brush strings, watermarks and two sizes. Every setter stores the value
 * first and then raises OnPropertyChanged, so handlers read the new value. Several fields take
 * their start values from application resources and Lang strings when the instance is built. An
 * instance therefore needs a running WPF Application that holds those entries.
 */
using System.Windows;
using K.Controls.Properties;
using K.Core.Models;

namespace K.WindowShell.Models.Dialogs
{
    public class AuthorizeDialogModel : BaseModel
    {
        private string userName;
        public string UserName
        {
            get { return userName; }
            set { userName = value; OnPropertyChanged(nameof(UserName)); }
        }

        private string password;
        public string Password
        {
            get { return password; }
            set { password = value; OnPropertyChanged(nameof(Password)); }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged(nameof(Name)); }
        }

        private string authType;
        public string AuthType
        {
            get { return authType; }
            set { authType = value; OnPropertyChanged(nameof(AuthType)); }
        }
        
        private string authValue;
        public string AuthValue
        {
            get { return authValue; }
            set { authValue = value; OnPropertyChanged(nameof(AuthValue)); }
        }

        private string tipTxt;
        public string TipTxt
        {
            get { return tipTxt; }
            set { tipTxt = value; OnPropertyChanged(nameof(TipTxt)); }
        }

        private bool showTip ;
        /// <summary>
        /// ShowTip and TipTxt are separate; setting TipTxt alone does not make the tip visible.
        /// </summary>
        public bool ShowTip
        {
            get { return showTip; }
            set { showTip = value; OnPropertyChanged(nameof(ShowTip)); }
        }
        private bool _isAuthorityCard;
        public bool IsAuthorityCard
        {
            get { return _isAuthorityCard; }
            set { _isAuthorityCard = value; OnPropertyChanged(nameof(IsAuthorityCard)); }
        }

        private bool _isSwipeCard;
        /// <summary>
        /// 用于判断当前弹框为刷卡的弹框
        /// </summary>
        public bool IsSwipeCard
        {
            get { return _isSwipeCard; }
            set { _isSwipeCard = value; OnPropertyChanged(nameof(IsSwipeCard)); }
        }

        /// <summary>
        /// Starts true, unlike the other flags, so the read-card part shows until something sets it
        /// false.
        /// </summary>
        private bool showReadCard = true;
        public bool ShowReadCard
        {
            get { return showReadCard; }
            set { showReadCard = value; OnPropertyChanged(nameof(ShowReadCard)); }
        }

        /// <summary>
        /// Read once per instance from Application.Current.Resources. A missing "LoginBoderBrush"
        /// key gives null from the indexer, and ToString then throws; a null Application.Current
        /// throws as well. The value is kept as the resource's string form, not as a Brush object.
        /// </summary>
        private string nameBoderBrush = Application.Current.Resources["LoginBoderBrush"].ToString();

        /// <summary>
        /// 用户名输入框的红色边框
        /// </summary>
        public string NameBoderBrush
        {
            get { return nameBoderBrush; }
            set { nameBoderBrush = value; OnPropertyChanged(nameof(NameBoderBrush)); }
        }

        /// <summary>
        /// Gets the same start value as the name border; after construction the two borders change
        /// independently.
        /// </summary>
        private string pwdBoderBrush = Application.Current.Resources["LoginBoderBrush"].ToString();

        /// <summary>
        /// 密码输入框的红色边框
        /// </summary>
        public string PwdBoderBrush
        {
            get { return pwdBoderBrush; }
            set { pwdBoderBrush = value; OnPropertyChanged(nameof(PwdBoderBrush)); }
        }

        private bool showBtn;

        /// <summary>
        /// 登录界面出现如下2个按钮
        /// </summary>
        public bool ShowBtn
        {
            get { return showBtn; }
            set { showBtn = value; OnPropertyChanged(nameof(ShowBtn)); }
        }

        /// <summary>
        /// Copies the Lang text when the instance is built, so a later culture change does not
        /// reach an existing instance unless the setter is called.
        /// </summary>
        private string _watermark_User = Lang.tip_input_authorized_cashier_no;
        /// <summary>
        /// 用户名输入框的水印
        /// </summary>
        public string Watermark_User
        {
            get { return _watermark_User; }
            set { _watermark_User = value; OnPropertyChanged(nameof(Watermark_User)); }
        }

        /// <summary>
        /// A snapshot of the Lang text taken at construction, like the user watermark.
        /// </summary>
        private string _watermark_Pwd = Lang.tip_input_authorized_cashier_pwd;
        /// <summary>
        /// 密码输入框的水印
        /// </summary>
        public string Watermark_Pwd
        {
            get { return _watermark_Pwd; }
            set { _watermark_Pwd = value; OnPropertyChanged(nameof(Watermark_Pwd)); }
        }

        private bool _beforeLogin;
        public bool BeforeLogin
        {
            get { return _beforeLogin; }
            set { _beforeLogin = value; OnPropertyChanged(nameof(BeforeLogin)); }
        }

        /// <summary>
        /// Starts at 326, and TxtCardNumberWidth below starts at 714; both notify, so the view can
        /// follow size changes made after construction.
        /// </summary>
        private double bdHeight = 326;
        public double BdHeight
        {
            get { return bdHeight; }
            set { bdHeight = value; OnPropertyChanged(nameof(BdHeight)); }
        }

        private double txtCardNumberWidth = 714;
        public double TxtCardNumberWidth
        {
            get { return txtCardNumberWidth; }
            set { txtCardNumberWidth = value; OnPropertyChanged(nameof(TxtCardNumberWidth)); }
        }
    }
}
