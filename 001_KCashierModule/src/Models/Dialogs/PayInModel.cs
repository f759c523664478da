/*
 * Bindable state for a cash pay-in dialog. It holds header values such as time, business date,
 * payer, store and till, totals and currency, a collection of PayItem rows, the cell being edited
 * as an EditEntity, and the regular-expression strings for amount and count input. Every property
 * setter stores the value and calls OnPropertyChanged with the property name as a literal string,
 * with no equality check, so assigning the same value again still raises a call. Amounts and
 * counts are strings, and nothing here parses them or keeps SumAmounts or SumCards in step with
 * Items.
 */
using K.Core.Models;
using System.Collections.ObjectModel;

namespace K.CashierModule.Models.Dialogs
{
    /// <summary>
    /// 缴款数据模型
    /// </summary>
    public class PayInModel : BaseModel
    {
        private string _currentdateTime;

        /// <summary>
        /// 当前时间
        /// </summary>
        public string CurrentdateTime
        {
            get { return _currentdateTime; }
            set { _currentdateTime = value; OnPropertyChanged("CurrentdateTime"); }
        }

        private string _currentDate;

        /// <summary>
        /// 营业日期
        /// </summary>
        public string CurrentDate
        {
            get { return _currentDate; }
            set { _currentDate = value; OnPropertyChanged("CurrentDate"); }
        }

        private string _poscode;

        /// <summary>
        /// 缴款人
        /// </summary>
        public string Poscode
        {
            get { return _poscode; }
            set { _poscode = value; OnPropertyChanged("Poscode"); }
        }

        private string _branchIdAndPosId;

        /// <summary>
        /// 门店和款台
        /// </summary>
        public string BranchIdAndPosId
        {
            get { return _branchIdAndPosId; }
            set { _branchIdAndPosId = value; OnPropertyChanged("BranchIdAndPosId"); }
        }

        private string _sumAmounts;

        /// <summary>
        /// 缴款总金额
        /// </summary>
        public string SumAmounts
        {
            get { return _sumAmounts; }
            set { _sumAmounts = value; OnPropertyChanged("SumAmounts"); }
        }

        private string _sumCards;

        /// <summary>
        /// 缴款总张数
        /// </summary>
        public string SumCards
        {
            get { return _sumCards; }
            set { _sumCards = value; OnPropertyChanged("SumCards"); }
        }

        private string _currencyCode;

        /// <summary>
        /// 币种
        /// </summary>
        public string CurrencyCode
        {
            get { return _currencyCode; }
            set { _currencyCode = value; OnPropertyChanged("CurrencyCode"); }
        }

        private int _successFontSize;

        /// <summary>
        /// 成功提示字号
        /// </summary>
        public int SuccessFontSize
        {
            get { return _successFontSize; }
            set { _successFontSize = value; OnPropertyChanged("SuccessFontSize"); }
        }

        /// <summary>
        /// Starts as an empty collection, so Items is not null until a caller assigns null. Adding
        /// or removing rows is reported by ObservableCollection itself, while replacing the whole
        /// collection goes through the setter's "Items" notification.
        /// </summary>
        private ObservableCollection<PayItem> _items = new ObservableCollection<PayItem>();

        /// <summary>
        /// 缴款明细
        /// </summary>
        public ObservableCollection<PayItem> Items
        {
            get { return _items; }
            set { _items = value; OnPropertyChanged("Items"); }
        }

        /// <summary>
        /// Null until a cell is assigned; its Column uses the same 1 = amount, 2 = count codes as
        /// PayItem.ErrorType, but as an int rather than a string.
        /// </summary>
        private EditEntity _editItem;

        /// <summary>
        /// 当前编辑的单元格
        /// </summary>
        public EditEntity EditItem
        {
            get { return _editItem; }
            set { _editItem = value; OnPropertyChanged("EditItem"); }
        }

        /// <summary>
        /// Holds the edited cell's text separately from EditItem.Value; nothing in this class
        /// copies one into the other.
        /// </summary>
        private string _payAmt;

        /// <summary>
        /// 当前编辑单元格的值
        /// </summary>
        public string PayAmt
        {
            get { return _payAmt; }
            set { _payAmt = value; OnPropertyChanged("PayAmt"); }
        }

        /// <summary>
        /// The three alternatives match 1 to 8 digits alone, 1 to 8 digits and a trailing dot, or 1
        /// to 8 digits with a dot and one or two decimals, each ending at $. So "12345678", "12."
        /// and "12.34" match, while "123456789" and "12.345" do not. The "12." form lets a value
        /// pass while its decimals are still being typed.
        /// </summary>
        private string _regexAmount = "^([0-9]{1,8}$)|([0-9]{1,8}(\\.)$)|([0-9]{1,8}(\\.[0-9]{1,2})$)";

        /// <summary>
        /// 金额输入规则
        /// </summary>
        public string RegexAmount
        {
            get { return _regexAmount; }
            set { _regexAmount = value; OnPropertyChanged("RegexAmount"); }
        }

        /// <summary>
        /// Matches 1 to 5 digits and nothing else, so "0" and "99999" pass while "", "100000" and
        /// "1.5" fail.
        /// </summary>
        private string _regexNum = "^([0-9]{1,5}$)";

        /// <summary>
        /// 张数输入规则
        /// </summary>
        public string RegexNum
        {
            get { return _regexNum; }
            set { _regexNum = value; OnPropertyChanged("RegexNum"); }
        }
    }

    /// <summary>
    /// 缴款明细行
    /// </summary>
    public class PayItem : BaseModel
    {
        /// <summary>
        /// Row number kept as text, like every other PayItem value except the two error flags.
        /// </summary>
        private string _index;

        /// <summary>
        /// 行号
        /// </summary>
        public string Index
        {
            get { return _index; }
            set { _index = value; OnPropertyChanged("Index"); }
        }

        private string _payWay;

        /// <summary>
        /// 支付方式
        /// </summary>
        public string PayWay
        {
            get { return _payWay; }
            set { _payWay = value; OnPropertyChanged("PayWay"); }
        }

        private string _payAmount;

        /// <summary>
        /// 金额
        /// </summary>
        public string PayAmount
        {
            get { return _payAmount; }
            set { _payAmount = value; OnPropertyChanged("PayAmount"); }
        }

        private string _cardNum;

        /// <summary>
        /// 张数
        /// </summary>
        public string CardNum
        {
            get { return _cardNum; }
            set { _cardNum = value; OnPropertyChanged("CardNum"); }
        }

        /// <summary>
        /// Uses the codes "1" or "2" as text. IsAmtError and IsNumError are separate flags, and
        /// nothing in this class keeps them in agreement with ErrorType, so code that sets one must
        /// set the others.
        /// </summary>
        private string _errorType;

        /// <summary>
        /// 错误类型：1 金额，2 张数
        /// </summary>
        public string ErrorType
        {
            get { return _errorType; }
            set { _errorType = value; OnPropertyChanged("ErrorType"); }
        }

        private bool _isAmtError;

        /// <summary>
        /// 金额有误
        /// </summary>
        public bool IsAmtError
        {
            get { return _isAmtError; }
            set { _isAmtError = value; OnPropertyChanged("IsAmtError"); }
        }

        private bool _isNumError;

        /// <summary>
        /// 张数有误
        /// </summary>
        public bool IsNumError
        {
            get { return _isNumError; }
            set { _isNumError = value; OnPropertyChanged("IsNumError"); }
        }
    }

    /// <summary>
    /// 编辑中的单元格
    /// </summary>
    public class EditEntity : BaseModel
    {
        /// <summary>
        /// Row position as an int, while PayItem.Index holds its row number as a string, so
        /// matching an EditEntity to a row needs a conversion.
        /// </summary>
        private int _index;

        /// <summary>
        /// 行
        /// </summary>
        public int Index
        {
            get { return _index; }
            set { _index = value; OnPropertyChanged("Index"); }
        }

        private int _column;

        /// <summary>
        /// 列：1 金额，2 张数
        /// </summary>
        public int Column
        {
            get { return _column; }
            set { _column = value; OnPropertyChanged("Column"); }
        }

        /// <summary>
        /// Raw text of the edited cell; nothing in this class checks it against RegexAmount or
        /// RegexNum.
        /// </summary>
        private string _value;

        /// <summary>
        /// 值
        /// </summary>
        public string Value
        {
            get { return _value; }
            set { _value = value; OnPropertyChanged("Value"); }
        }
    }
}
