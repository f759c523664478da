/*
 * Holds the bindable state of an amount-entry dialog: captions, the typed input and a regular
 * expression for it, an owed amount, an error flag and brush strings. Three brush fields are read
 * from Application.Current.Resources by field initializers. The model can therefore only be built
 * inside a running WPF application whose resources contain those keys; a missing key yields null
 * and the ToString call then throws. Properties with full setters notify through BaseModel's
 * OnPropertyChanged, while the auto-properties and IsReturn change without notification.
 */
using K.Core;
using K.Core.Models;
using K.Service;
using K.Controls.Properties;
using K.Core.Tools;
using System.Windows;
using K.Core.Common;
using Mapster;
using Newtonsoft.Json;

namespace K.CashierModule.Models.Dialogs
{
    public class CustomPayModel : BaseModel
    {
        #region 初始化

        /// <summary>
        /// Plain auto-property, like PayNo, OrderId, is_promote_gift_coupon and Isconfirm:
        /// assigning it raises no change notification, and it holds whatever string a caller
        /// stored.
        /// </summary>
        public string HasOrder { get; set; }
        private string title;
        /// <summary>
        /// Default captions for the due and received amounts; callers may replace them through
        /// NeedPayName and ActualPayName, which notify.
        /// </summary>
        private string needPayName = "应付金额";
        private string actualPayName = "实收金额";
        bool isReturn = false;//是否反结账
        private string oweAmt;
        private string input;

        /// <summary>
        /// 页面title
        /// </summary>
        public string Title
        {
            get => title;
            set
            {
                title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// 应付文字
        /// </summary>
        public string NeedPayName
        {
            get => needPayName;
            set
            {
                needPayName = value;
                OnPropertyChanged("NeedPayName");
            }
        }

        /// <summary>
        /// 实收文字
        /// </summary>
        public string ActualPayName
        {
            get => actualPayName;
            set
            {
                actualPayName = value;
                OnPropertyChanged("ActualPayName");
            }
        }

        /// <summary>
        /// 预打印程序号
        /// </summary>
        public string PayNo { get; set; }

        /// <summary>
        /// 是否反结账
        /// </summary>
        public bool IsReturn
        {
            get => isReturn;
            set
            {
                // Stores the value without calling OnPropertyChanged, so bindings are not told
                // when IsReturn changes.
                isReturn = value;
            }
        }

        /// <summary>
        /// 欠款金额
        /// </summary>
        public string OweAmt
        {
            get => oweAmt;
            set
            {
                oweAmt = value;
                OnPropertyChanged("OweAmt");
            }
        }

        /// <summary>
        /// 输入框内容
        /// </summary>
        public string Input
        {
            get => input;
            set
            {
                input = value;
                OnPropertyChanged("Input");
            }
        }

        public string is_promote_gift_coupon { get; set; }

        string tipTxt;

        public string TipTxt
        {
            get => tipTxt;
            set
            {
                tipTxt = value;
                OnPropertyChanged("TipTxt");
            }
        }

        /// <summary>
        /// ShowError starts false and TipTxt starts null until a caller sets them.
        /// </summary>
        bool showError = false;
        public bool ShowError
        {
            get => showError;
            set
            {
                showError = value;
                OnPropertyChanged("ShowError");
            }
        }

        /// <summary>
        /// Converted to text with ToString once, at construction; a later change to the resource is
        /// not reflected here unless TextBorderForeground is assigned again.
        /// </summary>
        string textBorderForeground = Application.Current.Resources["MainBtnBackBrush"].ToString();

        public string TextBorderForeground
        {
            get => textBorderForeground;
            set
            {
                textBorderForeground = value;
                OnPropertyChanged("TextBorderForeground");
            }
        }
        string txtSelectBrush = Application.Current.Resources["TxtFoucsForBrush"].ToString();

        public string TxtSelectBrush
        {
            get => txtSelectBrush;
            set
            {
                txtSelectBrush = value;
                OnPropertyChanged("TxtSelectBrush");
            }
        }
        string txtForBrush = Application.Current.Resources["FFFFFF80_31353C_Brush"].ToString();

        public string TxtForBrush
        {
            get => txtForBrush;
            set
            {
                txtForBrush = value;
                OnPropertyChanged("TxtForBrush");
            }
        }

        public string OrderId { get; set; }


        string txtWaterMark = "请输入实际收款金额";

        /// <summary>
        /// 输入框提示文字
        /// </summary>
        public string TxtWaterMark
        {
            get => txtWaterMark;
            set
            {
                txtWaterMark = value;
                OnPropertyChanged("TxtWaterMark");
            }
        }

        /// <summary>
        /// Matches 1 to 6 digits ("123456"), digits with a trailing dot ("12.") or digits with one
        /// or two decimals ("12.34"). Both "1234567" and "12.345" fail every alternative.
        /// </summary>
        string txtRegexStr = "^([0-9]{1,6}$)|([0-9]{1,6}(\\.)$)|([0-9]{1,6}(\\.[0-9]{1,2})$)";

        /// <summary>
        /// 输入框输入内容的正则校验
        /// </summary>
        public string TxtRegexStr
        {
            get => txtRegexStr;
            set
            {
                txtRegexStr = value;
                OnPropertyChanged("TxtRegexStr");
            }
        }

        /// <summary>
        /// The width is kept as the string "380", not as a number.
        /// </summary>
        string txtCodeWidth = "380";

        /// <summary>
        /// 输入框的宽度
        /// </summary>
        public string TxtCodeWidth
        {
            get => txtCodeWidth;
            set
            {
                txtCodeWidth = value;
                OnPropertyChanged("TxtCodeWidth");
            }
        }

        public string Isconfirm { get; set; }
        #endregion
    }
}
