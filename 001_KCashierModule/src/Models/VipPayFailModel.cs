/*
 * Holds the display state for the member discount failure page: icon, title, message and retry
 * message, two button captions, a commit-wait flag, a loading flag with its caption, content and
 * an error message. Every property except Multiple stores its value and then calls
 * OnPropertyChanged with its own name. Multiple is a plain auto-property, so changing it raises
 * nothing. Setting IconType also sets Icon from the enum's description.
 */
using K.Core.Common;
using K.Core.Models;
using K.Core.Tools;

namespace K.CashierModule.Models
{
    /// <summary>
    /// 会员优惠错误异常页面
    /// </summary>
    public class VipPayFailModel : BaseModel
    {
        /// <summary>
        /// 第一次
        /// </summary>
        public bool Multiple { get; set; }
        /// <summary>
        /// Fa图标
        /// </summary>
        private string icon;
        public string Icon
        {
            get => icon;
            set { icon = value; OnPropertyChanged("Icon"); }
        }
        /// <summary>
        /// 图标类型
        /// </summary>
        private IconTypes iconType;
        public IconTypes IconType
        {
            get => iconType;
            // Icon is assigned first, so its notification fires while IconType still returns the
            // old value; IconType's own notification follows once iconType is stored.
            set { Icon = EnumHelper.GetEnumDescription(value); iconType = value; OnPropertyChanged("IconType"); }
        }
        /// <summary>
        /// 标题
        /// </summary>
        private string title;
        public string Title
        {
            get => title;
            set { title = value; OnPropertyChanged("Title"); }
        }
        /// <summary>
        /// 消息
        /// </summary>
        private string message;
        public string Message
        {
            get => message;
            set { message = value; OnPropertyChanged("Message"); }
        }
        /// <summary>
        /// 重试消息
        /// </summary>
        private string repeateMessage;
        public string RepeateMessage
        {
            get => repeateMessage;
            set { repeateMessage = value; OnPropertyChanged("RepeateMessage"); }
        }
        /// <summary>
        /// 左边按钮文字
        /// </summary>
        private string leftBtnText;
        public string LeftBtnText
        {
            get => leftBtnText;
            set { leftBtnText = value; OnPropertyChanged("LeftBtnText"); }
        }
        /// <summary>
        /// 右边按钮文字
        /// </summary>
        private string rightBtnText;
        public string RightBtnText
        {
            get => rightBtnText;
            set { rightBtnText = value; OnPropertyChanged("RightBtnText"); }
        }
        /// <summary>
        /// 提交等待
        /// </summary>
        private bool isCommiteWait;
        /// <summary>
        /// IsCommiteWait and ShowVipPayLoadVis are separate flags, and nothing here sets one from
        /// the other, so the caller chooses which wait state the page shows.
        /// </summary>
        public bool IsCommiteWait
        {
            get => isCommiteWait;
            set { isCommiteWait = value; OnPropertyChanged("IsCommiteWait"); }
        }
        /// <summary>
        /// 盘点积分状态
        /// </summary>
        private bool showVipPayLoadVis;
        public bool ShowVipPayLoadVis
        {
            get => showVipPayLoadVis;
            set { showVipPayLoadVis = value; OnPropertyChanged("ShowVipPayLoadVis"); }
        }
        /// <summary>
        /// 积分盘点loading文案
        /// </summary>
        private string vipPayWaitTitle;
        /// <summary>
        /// VipPayWaitTitle is independent of ShowVipPayLoadVis: setting the caption does not show
        /// the loading state, and hiding the loading state does not clear the caption.
        /// </summary>
        public string VipPayWaitTitle
        {
            get => vipPayWaitTitle;
            set { vipPayWaitTitle = value; OnPropertyChanged("VipPayWaitTitle"); }
        }
        /// <summary>
        /// 内容
        /// </summary>
        private string content;
        public string Content
        {
            get => content;
            set { content = value; OnPropertyChanged("Content"); }
        }
        /// <summary>
        /// err_msg
        /// </summary>
        private string err_msg;
        /// <summary>
        /// The property is Err_msg while the field is err_msg; the change notification uses the
        /// property name, which is the name bindings must match.
        /// </summary>
        public string Err_msg
        {
            get => err_msg;
            set { err_msg = value; OnPropertyChanged("Err_msg"); }
        }
    }
}
