/*
 * Holds the bindable state of a dialog for entering item details, mainly a quantity typed into
 * Txt. The display texts, the icon (warn by default), the error and tip flags and a few text flags
 * have backing fields and report changes through OnPropertyChanged. The decimal values Qty, Price
 * and Amt with their Org counterparts, along with Type, QtyFlag, Scene, MinQty, Is_default_max_qty
 * and IsDefaultQty, are auto-properties, so changes to them raise no notification. Nothing here
 * parses Txt or computes Amt from Qty and Price; these values are only stored.
 */
using K.Core.Common;
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    /// <summary>
    /// 输入商品相关信息
    /// </summary>
    public class InputItemInfoDialogModel : BaseModel
    {
        /// <summary>
        /// 标题
        /// </summary>
        private string title;
        /// <summary>
        /// Title, LeftTitle and RightTitle are independent texts that start as null until assigned.
        /// </summary>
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
        /// 左侧标题
        /// </summary>
        private string leftTitle;
        public string LeftTitle
        {
            get { return leftTitle; }
            set
            {
                leftTitle = value;
                OnPropertyChanged("LeftTitle");
            }
        }
        /// <summary>
        /// 右侧标题
        /// </summary>
        private string rightTitle;
        public string RightTitle
        {
            get { return rightTitle; }
            set
            {
                rightTitle = value;
                OnPropertyChanged("RightTitle");
            }
        }
        /// <summary>
        /// 直接显示的内容
        /// </summary>
        private string conent;
        /// <summary>
        /// The notification name uses the same spelling, Conent, so a binding path must spell it
        /// that way too.
        /// </summary>
        public string Conent
        {
            get { return conent; }
            set
            {
                conent = value;
                OnPropertyChanged("Conent");
            }
        }

        /// <summary>
        /// Starts as IconTypes.warn, so a dialog that never sets IconType keeps that value.
        /// </summary>
        private IconTypes iconType = IconTypes.warn;
        public IconTypes IconType
        {
            get { return iconType; }
            set
            {
                iconType = value;
                OnPropertyChanged("IconType");
            }
        }

        /// <summary>
        /// 绑定给数量输入框
        /// </summary>
        private string txt;
        /// <summary>
        /// Txt is only the raw box text. Assigning it does not update the decimal Qty, which keeps
        /// whatever was last set.
        /// </summary>
        public string Txt
        {
            get { return txt; }
            set
            {
                txt = value;
                OnPropertyChanged("Txt");
            }
        }
        /// <summary>
        /// 是否报错
        /// </summary>
        private bool _isError;
        /// <summary>
        /// IsError, ShowTip and TipText are separate, so setting one does not change the others.
        /// </summary>
        public bool IsError
        {
            get { return _isError; }
            set
            {
                _isError = value;
                OnPropertyChanged("IsError");
            }
        }
        /// <summary>
        /// 是否显示提示
        /// </summary>
        private bool showTip;
        public bool ShowTip
        {
            get { return showTip; }
            set { showTip = value; OnPropertyChanged("ShowTip"); }
        }
        /// <summary>
        /// 提示内容
        /// </summary>
        private string tipText;
        /// <summary>
        /// The tip text is kept even while ShowTip is false and reappears as it was when the tip is
        /// shown again.
        /// </summary>
        public string TipText
        {
            get { return tipText; }
            set { tipText = value; OnPropertyChanged("TipText"); }
        }
        /// <summary>
        /// 数量
        /// </summary>
        public decimal Qty { get; set; }
        /// <summary>
        /// 原数量
        /// </summary>
        public decimal OrgQty { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public decimal Price { get; set; }
        /// <summary>
        /// 原价
        /// </summary>
        public decimal OrgPrice { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public decimal Amt { get; set; }
        /// <summary>
        /// 原金额
        /// </summary>
        public decimal OrgAmt { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 是否需要弹出数量框
        /// </summary>
        public string QtyFlag { get; set; }
        /// <summary>
        /// 页面场景
        /// </summary>
        public string Scene { get; set; }
        /// <summary>
        /// Holds text rather than a bool, so readers compare strings to interpret it; it is null
        /// until assigned.
        /// </summary>
        private string isNotifySuccess;
        public string IsNotifySuccess
        {
            get { return isNotifySuccess; }
            set { isNotifySuccess = value; OnPropertyChanged("IsNotifySuccess"); }
        }
        /// <summary>
        /// 最小数量
        /// </summary>
        public int MinQty { get; set; }
        /// <summary>
        /// 是否是标品
        /// </summary>
        public string Is_default_max_qty { get; set; }
        /// <summary>
        /// 默认最大数量是否为1
        /// </summary>
        public bool IsDefaultQty { get; set; }
        /// <summary>
        /// IsZero and IsShowNew default to false and are stored without any check against the
        /// decimal values.
        /// </summary>
        private bool isZero;
        public bool IsZero
        {
            get { return isZero; }
            set { isZero = value; OnPropertyChanged("IsZero"); }
        }
        private bool isShowNew;
        public bool IsShowNew
        {
            get { return isShowNew; }
            set { isShowNew = value; OnPropertyChanged("IsShowNew"); }
        }
        // 本模块之外单据保存是不是属于不是新增
        private string isFresh;
        /// <summary>
        /// IsFresh is also text and starts as null, so an unset value is neither of any compared
        /// strings.
        /// </summary>
        public string IsFresh
        {
            get { return isFresh; }
            set { isFresh = value; OnPropertyChanged("IsFresh"); }
        }
    }
}
