/*
 * Bindable state for a dialog that takes a merchant, an old and a new POS code, and a user name
 * and password, and shows a wait indicator and an error tip. Each setter stores the value and
 * calls OnPropertyChanged with the property's name. No value is checked or converted here.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class ModifyPosModel : BaseModel
    {
        /// <summary>
        /// Defaults to false, so the button stays hidden until a caller sets it.
        /// </summary>
        private bool isShowButton;
        public bool IsShowButton
        {
            get { return isShowButton; }
            set { isShowButton = value; OnPropertyChanged("IsShowButton"); }
        }

        private string merchant;
        public string Merchant
        {
            get { return merchant; }
            set { merchant = value; OnPropertyChanged("Merchant"); }
        }

        private string oldPosCode;
        public string OldPosCode
        {
            get { return oldPosCode; }
            set { oldPosCode = value; OnPropertyChanged("OldPosCode"); }
        }

        private string newPosCode;
        public string NewPosCode
        {
            get { return newPosCode; }
            set { newPosCode = value; OnPropertyChanged("NewPosCode"); }
        }

        /// <summary>
        /// Defaults to false, so no wait indicator shows until a caller sets it.
        /// </summary>
        private bool isShowWait;
        public bool IsShowWait
        {
            get { return isShowWait; }
            set { isShowWait = value; OnPropertyChanged("IsShowWait"); }
        }
        /// <summary>
        /// Kept as a string rather than a bool, so readers compare its text instead of testing it.
        /// </summary>
        private string isNotifySuccess;
        public string IsNotifySuccess
        {
            get { return isNotifySuccess; }
            set { isNotifySuccess = value; OnPropertyChanged("IsNotifySuccess"); }
        }
        /// <summary>
        /// 是否显示错误提示
        /// </summary>
        private bool isShowTip;

        public bool IsShowTip
        {
            get { return isShowTip; }
            set { isShowTip = value; OnPropertyChanged("IsShowTip"); }
        }

        private string tipTxt;
        /// <summary>
        /// 错误提示
        /// </summary>
        public string TipTxt
        {
            get { return tipTxt; }
            set { tipTxt = value; OnPropertyChanged("TipTxt"); }
        }

        private string user;
        /// <summary>
        /// 用户名
        /// </summary>
        public string User
        {
            get { return user; }
            set { user = value; OnPropertyChanged("User"); }
        }

        /// <summary>
        /// The password is held as plain text in this model, and each change is announced to bound
        /// views.
        /// </summary>
        private string pwd;
        /// <summary>
        /// 当前密码
        /// </summary>
        public string Pwd
        {
            get { return pwd; }
            set { pwd = value; OnPropertyChanged("Pwd"); }
        }


    }
}
