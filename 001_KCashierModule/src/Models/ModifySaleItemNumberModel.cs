/*
 * Bindable state for editing a sale item's quantity: the typed number, the unit, an error tip, a
 * decimal flag, the validation pattern, and whether the plus and minus buttons are disabled. The
 * pattern is only stored and announced here. Matching it against Number is up to the code that
 * uses this model.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class ModifySaleItemNumberModel : BaseModel
    {
        private string number;
        
        public string Number
        {
            get { return number; }
            // All minus signs are stripped before the value is stored, so -5 is kept as 5. Null
            // and empty values are stored as given.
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
        /// 是否显示错误提示
        /// </summary>
        private bool isTip;

        public bool IsTip
        {
            get { return isTip; }
            set { isTip = value; OnPropertyChanged("IsTip"); }
        }

        private string tipMsg;
        /// <summary>
        /// 错误提示
        /// </summary>
        public string TipMsg
        {
            get { return tipMsg; }
            set { tipMsg = value; OnPropertyChanged("TipMsg"); }
        }

        /// <summary>
        /// 是否限制小数位
        /// </summary>
        private bool isControlDecimal = true;

        public bool IsControlDecimal
        {
            get { return isControlDecimal; }
            set { isControlDecimal = value; OnPropertyChanged("IsControlDecimal"); }
        }

        /// <summary>
        /// 当前修改的商品
        /// </summary>
        public SaleItem Item { get; set; }
        /// <summary>
        /// 是否展示库存为0可以选择
        /// </summary>
        public bool IsShowInvenotyZero { get; set; }

        /// <summary>
        /// The default pattern accepts 1 to 4 digits, optionally followed by a dot and up to 3
        /// decimals: 12, 12. and 12.345 match, but 12345 and 1.2345 do not.
        /// </summary>
        private string numRegexStr = "^([0-9]{1,4}$)|^([0-9]{1,4}(\\.)$)|^([0-9]{1,4}(\\.[0-9]{1,3})$)";

        public string NumRegexStr
        {
            get { return numRegexStr; }
            set {
                numRegexStr = value;
                OnPropertyChanged("NumRegexStr");
            }
        }

        /// <summary>
        /// Defaults to false, so the buttons start enabled.
        /// </summary>
        private bool isDisableBtn;

        /// <summary>
        /// 是否禁用加减按钮
        /// </summary>
        public bool IsDisableBtn
        {
            get { return isDisableBtn; }
            set
            {
                isDisableBtn = value;
                OnPropertyChanged("IsDisableBtn");
            }
        }

        /// <summary>
        /// 修改数据之前数量
        /// </summary>
        public string PreNumber { get; set; }
    }

}
