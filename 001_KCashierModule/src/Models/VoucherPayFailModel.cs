/*
 * Holds the display state for the voucher payment failure page: icon, title, message, two button
 * captions and a commit-wait flag. For a coupon error that allows removing items, it also holds a
 * flag and the list of product codes involved. Each setter stores its value and calls
 * OnPropertyChanged with its property name, and IconType also sets Icon.
 */
using K.Core.Common;
using K.Core.Models;
using K.Core.Tools;
using System.Collections.Generic;

namespace K.CashierModule.Models
{
    /// <summary>
    /// 券支付错误异常页面
    /// </summary>
    public class VoucherPayFailModel : BaseModel
    {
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
            // Icon is set and notified before iconType is stored, so a handler for Icon reads the
            // previous IconType.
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
        public bool IsCommiteWait
        {
            get => isCommiteWait;
            set { isCommiteWait = value; OnPropertyChanged("IsCommiteWait"); }
        }

        /// <summary>
        /// 是否是优惠券异常且支持删除商品来继续使用
        /// </summary>
        private bool isDeleteProduct;
        /// <summary>
        /// IsDeleteProduct and ProductList are set independently; the flag does not check whether
        /// the list has any entries.
        /// </summary>
        public bool IsDeleteProduct
        {
            get => isDeleteProduct;
            set { isDeleteProduct = value; OnPropertyChanged("IsDeleteProduct"); }
        }

        /// <summary>
        /// 需要屏蔽的商品编码列表
        /// </summary>
        private List<string> productList;
        /// <summary>
        /// ProductList is a plain List, so adding or removing codes in place raises no
        /// notification; only assigning a new list does. The field starts as null.
        /// </summary>
        public List<string> ProductList
        {
            get => productList;
            set { productList = value; OnPropertyChanged("ProductList"); }
        }
    }
}
