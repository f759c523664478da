/*
 * Holds the state of a login screen for data binding: the entered user code and password, a tip
 * message with its icon and visibility, a wait flag, border colours for the two input boxes and a
 * border height. Each bindable property raises PropertyChanged through OnPropertyChanged only when
 * its new value differs from the stored one. The server, company, branch and POS fields are plain
 * auto-properties that never notify. Both brush fields read an application resource as the object
 * is created, so a running Application with a "LoginBoderBrush" resource must exist first.
 */
using K.Core.Common;
using System.ComponentModel;
using System.Windows;

namespace K.SystemInitModule.Models
{
    /// <summary>
    /// UserAuthModel
    /// </summary>
    public class UserAuthModel : INotifyPropertyChanged
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public UserAuthModel()
        {
        }

        /// <summary>
        /// 属性变更事件
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// 触发属性变更事件
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local so that a subscriber detaching between the null
            // check and the call cannot make the invocation hit null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region 常规属性
        /// <summary>
        /// 服务器连接类型
        /// </summary>
        public string server_type { get; set; }

        /// <summary>
        /// 服务器名称
        /// </summary>
        public string server_name { get; set; }

        /// <summary>
        /// 公司编码
        /// </summary>
        public string company_code { get; set; }

        /// <summary>
        /// 门店编码
        /// </summary>
        public string branch_code { get; set; }

        /// <summary>
        /// POS机号
        /// </summary>
        public string pos_code { get; set; }

        /// <summary>
        /// Backing field for UserCode; starts as null, so the first non-null assignment raises a
        /// notification.
        /// </summary>
        private string _UserCode;

        /// <summary>
        /// 用户工号
        /// </summary>
        public string UserCode
        {
            get { return _UserCode; }
            set
            {
                // The static string.Equals accepts nulls, so setting null over null, or "A" over
                // "A", returns without raising PropertyChanged.
                if (string.Equals(_UserCode, value)) return;
                _UserCode = value;
                OnPropertyChanged(nameof(UserCode));
            }
        }

        private string _UserPwd;

        /// <summary>
        /// 用户密码
        /// </summary>
        public string UserPwd
        {
            get { return _UserPwd; }
            set
            {
                if (string.Equals(_UserPwd, value)) return;
                _UserPwd = value;
                OnPropertyChanged(nameof(UserPwd));
            }
        }

        private string _TipText;

        /// <summary>
        /// 提示文本
        /// </summary>
        public string TipText
        {
            get { return _TipText; }
            set
            {
                if (string.Equals(_TipText, value)) return;
                _TipText = value;
                OnPropertyChanged(nameof(TipText));
            }
        }

        private bool _ShowTip;

        /// <summary>
        /// 是否显示提示
        /// </summary>
        public bool ShowTip
        {
            get { return _ShowTip; }
            set
            {
                // Setting false while the value is already false raises no event, so the flag
                // stays quiet until it actually changes.
                if (_ShowTip == value) return;
                _ShowTip = value;
                OnPropertyChanged(nameof(ShowTip));
            }
        }

        private IconTypes _IconType;

        /// <summary>
        /// 提示类型
        /// </summary>
        public IconTypes IconType
        {
            get { return _IconType; }
            set
            {
                if (_IconType == value) return;
                _IconType = value;
                OnPropertyChanged(nameof(IconType));
            }
        }

        /// <summary>
        /// Starts at "2", so assigning "2" before any other value raises no notification.
        /// </summary>
        private string _IsNotifySuccess = "2";

        /// <summary>
        /// 是否登陆成功的提醒
        /// </summary>
        public string IsNotifySuccess
        {
            get { return _IsNotifySuccess; }
            set
            {
                if (string.Equals(_IsNotifySuccess, value)) return;
                _IsNotifySuccess = value;
                OnPropertyChanged(nameof(IsNotifySuccess));
            }
        }

        private bool _ShowWait;

        /// <summary>
        /// 等待
        /// </summary>
        public bool ShowWait
        {
            get { return _ShowWait; }
            set
            {
                if (_ShowWait == value) return;
                _ShowWait = value;
                OnPropertyChanged(nameof(ShowWait));
            }
        }

        /// <summary>
        /// ToString is called on the looked-up resource, so the key must resolve when the model is
        /// built; a brush resource becomes its string form, such as a hex colour, which a binding
        /// can convert back.
        /// </summary>
        private string _NameBoderBrush = Application.Current.Resources["LoginBoderBrush"].ToString();

        /// <summary>
        /// 姓名Textbox 边框颜色
        /// </summary>
        public string NameBoderBrush
        {
            get { return _NameBoderBrush; }
            set
            {
                if (string.Equals(_NameBoderBrush, value)) return;
                _NameBoderBrush = value;
                OnPropertyChanged(nameof(NameBoderBrush));
            }
        }

        /// <summary>
        /// Starts from the same resource as the name box border, so both boxes begin with matching
        /// colours.
        /// </summary>
        private string _PwdBoderBrush = Application.Current.Resources["LoginBoderBrush"].ToString();

        /// <summary>
        /// 密码框Password 边框颜色
        /// </summary>
        public string PwdBoderBrush
        {
            get { return _PwdBoderBrush; }
            set
            {
                if (string.Equals(_PwdBoderBrush, value)) return;
                _PwdBoderBrush = value;
                OnPropertyChanged(nameof(PwdBoderBrush));
            }
        }

        /// <summary>
        /// The default of 900 holds until a caller assigns another height.
        /// </summary>
        private double _BdHeight = 900;

        /// <summary>
        /// 边框高度
        /// </summary>
        public double BdHeight
        {
            get { return _BdHeight; }
            set
            {
                // Doubles are compared exactly, so 900.0000001 counts as a change and notifies,
                // while assigning 900 again does not.
                if (_BdHeight == value) return;
                _BdHeight = value;
                OnPropertyChanged(nameof(BdHeight));
            }
        }

        #endregion 常规属性
    }
}
