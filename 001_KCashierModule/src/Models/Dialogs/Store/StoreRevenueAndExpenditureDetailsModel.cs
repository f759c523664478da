/*
 * Holds the bindable state of a store income-and-expense dialog: the selected type and name,
 * price, quantity, subtotal and remarks, refund and payment-mode choices, keyboard and tip
 * visibility, notification icon state and two font sizes. Most properties call OnPropertyChanged
 * with their own name when set. The exceptions are code, UpTitleName, TypeId and the type
 * collection, which are auto-properties and notify nothing. Several backing fields are public, so
 * writing them directly changes the value with no notification. Setting IconType also rewrites
 * IsNotifySuccess, so the two stay in step only when changes go through IconType.
 */
using K.Core.Common;
using K.Core.Models;

using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;

namespace K.CashierModule.Models.Dialogs.Store
{
    public class StoreRevenueAndExpenditureDetailsModel : BaseModel
    {
        /// <summary>
        /// Both font sizes are backed by fields declared at the end of the class, and each starts
        /// at 32.
        /// </summary>
        public double FontSize32_24
        {
            get { return fontSize32_24; }
            set
            {
                fontSize32_24 = value;
                OnPropertyChanged("FontSize32_24");
            }
        }
        public double FontSize32_22
        {
            get { return fontSize32_22; }
            set
            {
                fontSize32_22 = value;
                OnPropertyChanged("FontSize32_22");
            }
        }
        public string code { set; get; }
        public string UpTitleName { set; get; }
        /// <summary>
        /// title is public. Assigning it directly skips the Title notification, so a bound view
        /// keeps the old text until Title itself is set.
        /// </summary>
        public string title;
        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }
        #region 我定义的变量无法修改类中的属性  通过字段来做一次赋值
        //退款操作是否选中
        public bool tbpaymentisenabled;
        /// <summary>
        /// The three public bool fields in this region work the same way. Writing
        /// tbpaymentisenabled, tbrefoundisenabled or tbrefoundimgisvis directly changes what the
        /// property returns but raises nothing, so a view refreshes only after the matching
        /// property setter runs.
        /// </summary>
        public bool TbPayMentIsEnabled
        {
            get { return tbpaymentisenabled; }
            set
            {
                tbpaymentisenabled = value;
                OnPropertyChanged("TbPayMentIsEnabled");
            }
        }
        //支付方式是否可选 true可选 false不可选
        public bool tbrefoundisenabled;
        public bool TbRefoundIsEnabled
        {
            get { return tbrefoundisenabled; }
            set
            {
                tbrefoundisenabled = value;
                OnPropertyChanged("TbRefoundIsEnabled");
            }
        }
        //退货是否显示对号
        public bool tbrefoundimgisvis;
        public bool TbRefoundImgisVis
        {
            get { return tbrefoundimgisvis; }
            set
            {
                tbrefoundimgisvis = value;
                OnPropertyChanged("TbRefoundImgisVis");
            }
        }
        #endregion
        public string TypeId { get; set; }
        private string typeName;

        public string TypeName
        {
            get { return typeName; }
            set
            {
                typeName = value;
                OnPropertyChanged("TypeName");
            }
        }
        private string name;
        /// <summary>
        /// 选择操作 支付方式
        /// </summary>
		public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }
        private bool isRefund;
        /// <summary>
        /// 是否退款
        /// </summary>
        public bool IsRefund
        {
            get { return isRefund; }
            set
            {
                isRefund = value;
                OnPropertyChanged("IsRefund");
            }
        }
        private string selectMode;
        /// <summary>
        /// 下拉选择的支付方式
        /// </summary>
		public string SelectMode
        {
            get { return selectMode; }
            set
            {
                selectMode = value;
                OnPropertyChanged("SelectMode");
            }
        }
        /// <summary>
        /// Price, Qty and Amt are separate strings. Nothing here computes Amt from Price and Qty,
        /// so a caller that changes either one must also set Amt.
        /// </summary>
        private string price;
        /// <summary>
        /// 金额
        /// </summary>
		public string Price
        {
            get { return price; }
            set
            {
                price = value;
                OnPropertyChanged("Price");
            }
        }
        private string qty;
        /// <summary>
        /// 数量
        /// </summary>
		public string Qty
        {
            get { return qty; }
            set
            {
                qty = value;
                OnPropertyChanged("Qty");
            }
        }
        private string amt;
        /// <summary>
        /// 小计
        /// </summary>
		public string Amt
        {
            get { return amt; }
            set
            {
                amt = value;
                OnPropertyChanged("Amt");
            }
        }
        private string remarks;
        /// <summary>
        /// 备注
        /// </summary>
		public string Remarks
        {
            get { return remarks; }
            set
            {
                remarks = value;
                OnPropertyChanged("Remarks");
            }
        }
        /// <summary>
        /// KeyIcon starts as the KeyBoardDownIcon image, read from Application.Current.Resources at
        /// construction. An instance can only be created while a WPF Application is running.
        /// </summary>
        private ImageSource _keyIcon = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];

        public ImageSource KeyIcon
        {
            get { return _keyIcon; }
            set { _keyIcon = value; OnPropertyChanged("KeyIcon"); }
        }
        private bool isShowKeyboard;
        /// <summary>
        /// 显示数字或者字母键盘
        /// </summary>
        public bool IsShowKeyboard
        {
            get { return isShowKeyboard; }
            set
            {
                isShowKeyboard = value;
                OnPropertyChanged("IsShowKeyboard");
            }
        }
        private bool isShowTip;
        /// <summary>
        /// 显示提示
        /// </summary>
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
        /// <summary>
        /// 提示文本
        /// </summary>
		public string TipTxt
        {
            get { return tipTxt; }
            set { tipTxt = value; OnPropertyChanged("TipTxt"); }
        }
        private string _isNotifySuccess;
        /// <summary>
        /// 消息通知框的图片
        /// </summary>
        public string IsNotifySuccess
        {
            get { return _isNotifySuccess; }
            set
            {
                _isNotifySuccess = value;
                OnPropertyChanged("IsNotifySuccess");
            }
        }
        /// <summary>
        /// 通知类型
        /// </summary>
        private IconTypes iconType;

        /// <summary>
        /// Each set maps IconType to a code in IsNotifySuccess: success gives "1", fail gives "2"
        /// and any other value gives "3". For example, setting IconTypes.fail first assigns "2" to
        /// IsNotifySuccess and raises its notification, then raises IconType's. Listeners on
        /// IsNotifySuccess are therefore updated before those on IconType.
        /// </summary>
        public IconTypes IconType
        {
            get { return iconType; }
            set
            {
                iconType = value;
                if (iconType == IconTypes.success)
                {
                    IsNotifySuccess = "1";
                }
                else if (iconType == IconTypes.fail)
                {
                    IsNotifySuccess = "2";
                }
                else
                {
                    IsNotifySuccess = "3";
                }
                OnPropertyChanged("IconType");
            }
        }
        /// <summary>
        /// Both sizes start at 32 and change only when their properties are set.
        /// </summary>
        private double fontSize32_24 = 32;

        private double fontSize32_22 = 32;
        /// <summary>
        /// The type collection is created empty along with the model. Its public setter raises no
        /// notification, so replacing it after binding leaves the view on the old collection.
        /// Adding or removing items in place is reported by ObservableCollection itself.
        /// </summary>
        public ObservableCollection<StoreRevenueAndExpenditureType> StoreRevenueAndExpenditureTypes { set; get; } = new ObservableCollection<StoreRevenueAndExpenditureType>();
    }
}
