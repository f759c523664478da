/*
 * Bindable state for exchanging a sale item for points: the quantity typed, the points balance,
 * and the points, amount, limit, stock and end date needed, plus the button and text box colours.
 * The colour strings are public static fields that every constructor call reloads from application
 * resources. They are null until the first instance is built and are shared by all instances. The
 * constructor then copies the default colours into the instance properties, which is the state the
 * view starts from. Switching to the error or zero-input colours is left to callers, who assign
 * these properties.
 */
using K.Controls.Controls.Helper;
using K.Core.Models;
using System;
using System.Linq;
using System.Windows;

namespace K.CashierModule.Models
{
    /// <summary>
    /// 商品兑换参数
    /// </summary>
    public class ModifySaleItemExchangeModel : BaseModel
    {
        /// <summary>
        /// 名称颜色,可输入状态
        /// </summary>
        public static string DefaultBtnForBrush;
        /// <summary>
        /// 背景颜色，可输入状态(date:2017-08-07)
        /// </summary>
        public static string DefaultBtnBackBrush;
        /// <summary>
        /// 名称颜色,输入为0状态
        /// </summary>
        public static string ValidBtnForBrush;
        /// <summary>
        /// 背景颜色，输入为0状态
        /// </summary>
        public static string ValidBtnBackBrush;
        /// <summary>
        /// 输入框，默认，文字颜色
        /// </summary>
        public static string DefaultTxtForBrush;
        /// <summary>
        /// 输入框，默认，边框颜色
        /// </summary>
        public static string DefaultTxtBorderBrush;
        /// <summary>
        /// 输入框，输入时选中内容的颜色
        /// </summary>
        public static string DefaultTxtSelectionBrush;

        /// <summary>
        /// Error text colour, filled by the constructor from the ItemExchangeErrorForBrush
        /// resource.
        /// </summary>
        public static string ErrorBrush;

        /// <summary>
        /// Reads the same resource key as ErrorBrush, so both hold the same colour string.
        /// </summary>
        public static string ErrorSelectBrush;

        public ModifySaleItemExchangeModel()
        {
            // Runs on every construction and overwrites the shared statics. A missing resource key
            // gives null, and the ToString call then throws and fails the constructor.
            DefaultBtnForBrush = Application.Current.Resources["ItemExchangeDefaultBtnForBrush"].ToString();
            DefaultBtnBackBrush =Application.Current.Resources["ItemExchangeDefaultBtnBackBrush"].ToString();
            ValidBtnForBrush = Application.Current.Resources["ItemExchangeValidBtnForBrush"].ToString();
            ValidBtnBackBrush = Application.Current.Resources["ItemExchangeValidBtnBackBrush"].ToString();

            // The text colour and the selection colour read keys shared with other dialogs rather
            // than keys with the ItemExchange prefix.
            DefaultTxtForBrush = Application.Current.Resources["ModifyNumTxtForBrush"].ToString();
            DefaultTxtBorderBrush = Application.Current.Resources["ItemExchangeDefaultTxtBorderBrush"].ToString();
            DefaultTxtSelectionBrush = Application.Current.Resources["TxtFoucsForBrush"].ToString();

            ErrorBrush= Application.Current.Resources["ItemExchangeErrorForBrush"].ToString();
            ErrorSelectBrush = Application.Current.Resources["ItemExchangeErrorForBrush"].ToString();

            // Must come after the static loads above; otherwise the first construction would copy
            // nulls into the instance colours.
            BtnBackBrush = DefaultBtnBackBrush;
            BtnForBrush = DefaultBtnForBrush;

            TxtBordeBrush = DefaultTxtBorderBrush;
            TxtForBrush = DefaultTxtForBrush;
            TxtSelectionBrush = DefaultTxtSelectionBrush;
        }

        private string number;

        public string Number
        {
            get { return number; }
            // Every minus sign is removed, not only a leading one: -3 becomes 3 and 1-2 becomes
            // 12. Null and empty values pass through unchanged.
            set {
                //输入框输入数量只能为正数，不为正数默认为正数 (date:2017-08-10 
                if (!string.IsNullOrEmpty(value) && value.Contains("-")) value = value.Replace("-", "");
                number = value; OnPropertyChanged("Number"); }
        }

        private string unit;

        public string Unit
        {
            get { return unit; }
            set { unit = value; OnPropertyChanged("Unit"); }
        }

        /// <summary>
        /// Starts empty rather than null, so a bound tip shows nothing at first.
        /// </summary>
        private string tipMsg = "";

        public string TipMsg
        {
            get { return tipMsg; }
            set { tipMsg = value; OnPropertyChanged("TipMsg"); }
        }
        /// <summary>
        /// 是否限制小数位
        /// </summary>
        private bool isControlDecimal = true;

        /// <summary>
        /// Defaults to true; this model only carries the flag and applies no decimal limit itself.
        /// </summary>
        public bool IsControlDecimal
        {
            get { return isControlDecimal; }
            set { isControlDecimal = value; OnPropertyChanged("IsControlDecimal"); }
        }

        /// <summary>
        /// The balance and the needed points, amount, limit, stock and end date are all kept as
        /// text, so comparing them needs parsing by the caller.
        /// </summary>
        private string can_exchange_integral;
        /// <summary>
        /// 积分余额
        /// </summary>
        public string Can_exchange_integral
        {
            get { return can_exchange_integral; }
            set { can_exchange_integral = value; OnPropertyChanged("Can_exchange_integral"); }
        }

        private string exchange_need_integral;
        /// <summary>
        /// 需要积分(多个商品用,分开)
        /// </summary>
        public string Exchange_need_integral
        {
            get { return exchange_need_integral; }
            set { exchange_need_integral = value; OnPropertyChanged("Exchange_need_integral"); }
        }

        private string _exchange_need_amt;
        /// <summary>
        /// 需要金额
        /// </summary>

        public string Exchange_need_amt
        {
            get { return _exchange_need_amt; }
            set { _exchange_need_amt = value; OnPropertyChanged("Exchange_need_amt"); }
        }

        private string exchange_limit;
        /// <summary>
        /// 限量值(为0代表不控制)
        /// </summary>
        public string Exchange_limit
        {
            get { return exchange_limit; }
            set { exchange_limit = value; OnPropertyChanged("Exchange_limit"); }
        }

        private string exchange_stock;
        /// <summary>
        /// 库存（默认1000为不限制）
        /// </summary>
        public string Exchange_stock
        {
            get { return exchange_stock; }
            set { exchange_stock = value; OnPropertyChanged("Exchange_stock"); }
        }

        private string exchange_enddate;
        /// <summary>
        /// 到期日（为空代表一直有效）
        /// </summary>
        public string Exchange_enddate
        {
            get { return exchange_enddate; }
            set { exchange_enddate = value; OnPropertyChanged("Exchange_enddate"); }
        }

        /// <summary>
        /// The button starts with its exchange caption but disabled, because BtnEnabled defaults to
        /// false.
        /// </summary>
        private string btnText="兑换";

        public string BtnText
        {
            get { return btnText; }
            set { btnText = value; OnPropertyChanged("BtnText"); }
        }

        private bool btnEnabled;
        /// <summary>
        /// 是否可用
        /// </summary>
        public bool BtnEnabled
        {
            get { return btnEnabled; }
            set { btnEnabled = value; OnPropertyChanged("BtnEnabled"); }
        }

        /// <summary>
        /// The colour properties below hold resource values as text, not as Brush objects, and
        /// start from the static defaults set in the constructor.
        /// </summary>
        private string btnBackBrush;

        public string BtnBackBrush
        {
            get { return btnBackBrush; }
            set { btnBackBrush = value; OnPropertyChanged("BtnBackBrush"); }
        }

        private string btnForBrush;

        public string BtnForBrush
        {
            get { return btnForBrush; }
            set { btnForBrush = value; OnPropertyChanged("BtnForBrush"); }
        }

        private string txtForBrush;

        public string TxtForBrush
        {
            get { return txtForBrush; }
            set { txtForBrush = value; OnPropertyChanged("TxtForBrush"); }
        }

        private string txtBordeBrush;

        public string TxtBordeBrush
        {
            get { return txtBordeBrush; }
            set { txtBordeBrush = value; OnPropertyChanged("TxtBordeBrush"); }
        }

        private string txtSelectionBrush;
        /// <summary>
        /// 文本选中时的颜色
        /// </summary>
        public string TxtSelectionBrush
        {
            get { return txtSelectionBrush; }
            set { txtSelectionBrush = value; OnPropertyChanged("TxtSelectionBrush"); }
        }

        /// <summary>
        /// Computed once per instance by the field initializer, before the constructor body runs;
        /// later changes go through the setter.
        /// </summary>
        private double txtFontSize =ControlHelper.AdjustFontSize(45, 30);
        /// <summary>
        /// 文本框字体大小
        /// </summary>
        public double TxtFontSize
        {
            get { return txtFontSize; }
            set { txtFontSize = value; OnPropertyChanged("TxtFontSize"); }
        }

        /// <summary>
        /// Auto property without notification, holding the sale item the dialog works on.
        /// </summary>
        public SaleItem Item { get; set; }
    }
}
