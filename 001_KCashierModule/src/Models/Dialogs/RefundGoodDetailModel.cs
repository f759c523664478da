/*
 * Holds the editable state of one line in a goods-return dialog: the original quantity, price and
 * amount beside the values being returned, per-field error flags, the chosen return reason and the
 * tip text. Price and Amt keep a display string in step with each assignment by prefixing the
 * global currency symbol. GoodDetail keeps the raw line data as strings. RefundReason items fill
 * the reason list that Current_RefundReasonsIndex and Current_RefundReasons select from.
 */
using System;
using System.Collections.ObjectModel;
using K.Core.Common;
using K.Core.Models;

namespace K.CashierModule.Models.Dialogs
{
    /// <summary>
    /// 退货商品详情数据
    /// </summary>
    public class RefundGoodDetailModel : BaseModel
    {
        /// <summary>
        /// These key strings, like ReasonWaterText, are plain auto-properties without
        /// notifications, so they need values before the view binds.
        /// </summary>
        public string PriceKey { get; set; }

        public string QtyKey { get; set; }

        public string AmtKey { get; set; }

        public string ReasonKey { get; set; }

        public string ReasonDelKey { get; set; }


        public string ReasonWaterText { get; set; }

        #region 输入框验证是否正确
        /// <summary>
        /// The three error flags are independent; nothing here sets them from Qty, Price or Amt, so
        /// whoever validates the inputs must assign them.
        /// </summary>
        private bool _priceError;
        /// <summary>
        /// 价格是否正确
        /// </summary>
        public bool PriceError
        {
            get { return _priceError; }
            set { _priceError = value; OnPropertyChanged("PriceError"); }
        }

        /// <summary>
        /// 数量是否正确
        /// </summary>
        private bool _qtyError;
        public bool QtyError
        {
            get { return _qtyError; }
            set { _qtyError = value; OnPropertyChanged("QtyError"); }
        }

        /// <summary>
        /// 总金额是否正确
        /// </summary>
        private bool _amtError;
        public bool AmtError
        {
            get { return _amtError; }
            set { _amtError = value; OnPropertyChanged("AmtError"); }
        }
        #endregion

        /// <summary>
        /// The Org values are plain properties holding the original line figures; only the editable
        /// Qty, Price and Amt raise notifications.
        /// </summary>
        public decimal OrgQty { get; set; }

        private decimal qty;
        public decimal Qty
        {
            get { return qty; }
            set { qty = value; OnPropertyChanged("Qty"); }
        }

        public decimal OrgPrice { get; set; }

        private decimal price;
        public decimal Price
        {
            get { return price; }
            // PriceStr is rebuilt before the field is stored. With currency symbol S and a value
            // of 12.50m it becomes S + "12.50", because decimal keeps its scale in ToString, while
            // 12.5m shows only one decimal place; formatting follows the current culture.
            set { PriceStr = GlobalClass.CurrencySymbol + value.ToString(); price = value; OnPropertyChanged("Price"); }
        }

        /// <summary>
        /// Kept as a string code that starts at "2" before any assignment.
        /// </summary>
        private string _updateType = "2";

        /// <summary>
        /// 退货选择修改类型
        /// </summary>
        public string UpdateType
        {
            get { return _updateType; }
            set { _updateType = value; OnPropertyChanged("UpdateType"); }
        }

        private string priceStr;

        public string PriceStr
        {
            get { return priceStr; }
            set { priceStr = value; OnPropertyChanged("PriceStr"); }
        }


        public decimal OrgAmt { get; set; }

        private decimal amt;
        public decimal Amt
        {
            get { return amt; }
            // Follows the same pattern as Price: AmtStr is set from the currency symbol and the
            // value first, so both notifications fire together and AmtStr never lags behind Amt.
            set { AmtStr = GlobalClass.CurrencySymbol + value.ToString(); amt = value; OnPropertyChanged("Amt"); }
        }

        private string amtStr;

        public string AmtStr
        {
            get { return amtStr; }
            set { amtStr = value; OnPropertyChanged("AmtStr"); }
        }

        /// <summary>
        /// 默认退货数量是否可以大于已购商品数量
        /// </summary>
        private string is_default_max_qty;
        /// <summary>
        /// Held as a string rather than a bool, matching the same-named string field in GoodDetail.
        /// </summary>
        public string Is_default_max_qty
        {
            get { return is_default_max_qty; }
            set { is_default_max_qty = value; OnPropertyChanged("Is_default_max_qty"); }
        }

        private string refundReasonTxt;

        /// <summary>
        /// 退货原因文本内容（只读）
        /// </summary>
        public string RefundReasonTxt
        {
            get { return refundReasonTxt; }
            set { refundReasonTxt = value; OnPropertyChanged("RefundReasonTxt"); }
        }


        private string input;
        /// <summary>
        /// 退货原因输入框的内容
        /// </summary>
        public string Input
        {
            get { return input; }
            set { input = value; OnPropertyChanged("Input"); }
        }

        /// <summary>
        /// 退货需要单件退还的标识
        /// </summary>
        public string QtyFlag { get; set; }

        private bool showTip;

        public bool ShowTip
        {
            get { return showTip; }
            set { showTip = value; OnPropertyChanged("ShowTip"); }
        }


        private string tipText;

        public string TipText
        {
            get { return tipText; }
            set { tipText = value; OnPropertyChanged("TipText"); }
        }


        /// <summary>
        /// Tips default to the warn icon until IconType is assigned.
        /// </summary>
        private IconTypes iconType = IconTypes.warn;

        public IconTypes IconType
        {
            get { return iconType; }
            set { iconType = value; OnPropertyChanged("IconType"); }
        }

        bool _canCommite = true;

        /// <summary>
        /// 是否能够确认
        /// </summary>
        public bool CanCommite
        {
            // The setter raises no change notification, so a bound control does not update when
            // CanCommite changes after binding; it starts as true.
            get { return _canCommite; }
            set { _canCommite = value; }
        }

        private string isNotifySuccess;

        public string IsNotifySuccess
        {
            get { return isNotifySuccess; }
            set { isNotifySuccess = value; OnPropertyChanged("IsNotifySuccess"); }
        }

        #region 数字输入框图标
        private string subIcon;

        public string SubIcon
        {
            get { return subIcon; }
            set { subIcon = value; OnPropertyChanged("SubIcon"); }
        }

        private string addIcon;

        public string AddIcon
        {
            get { return addIcon; }
            set { addIcon = value; OnPropertyChanged("AddIcon"); }
        }
        #endregion
        /// <summary>
        /// 整单退时，是否需要修改这一个商品的总金额
        /// </summary>
        private decimal updateAmt;

        /// <summary>
        /// Unlike Amt, assigning UpdateAmt does not touch AmtStr.
        /// </summary>
        public decimal UpdateAmt
        {
            get { return updateAmt; }
            set { updateAmt = value; OnPropertyChanged("UpdateAmt"); }
        }


        /// <summary>
        /// 退单商品详情数据
        /// </summary>
        public GoodDetail GoodDetail { get; set; }


        private int _current_RefundReasonsIndex;

        /// <summary>
        /// 退货原因下拉框选项
        /// </summary>
        public int Current_RefundReasonsIndex
        {
            get { return _current_RefundReasonsIndex; }
            set { _current_RefundReasonsIndex = value; OnPropertyChanged("Current_RefundReasonsIndex"); }
        }

        /// <summary>
        /// Starts as an empty RefundReason instead of null, so reading Name or Index needs no null
        /// check before a reason is chosen.
        /// </summary>
        private RefundReason _current_RefundReasons = new RefundReason();

        /// <summary>
        /// 退货原因
        /// </summary>
        public RefundReason Current_RefundReasons
        {
            get { return _current_RefundReasons; }
            set { _current_RefundReasons = value; OnPropertyChanged("RefundReasons"); }
        }

        /// <summary>
        /// Starts empty; replacing the collection notifies the view, and adding items notifies
        /// through the ObservableCollection itself.
        /// </summary>
        private ObservableCollection<RefundReason> refundReasons = new ObservableCollection<RefundReason>();

        public ObservableCollection<RefundReason> RefundReasons
        {
            get { return refundReasons; }
            set { refundReasons = value; OnPropertyChanged("RefundReasons"); }
        }
    
    }

    /// <summary>
    /// 退货原因实体
    /// </summary>
    public class RefundReason : BaseModel
    {
        private string name { get; set; }

        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged("Name"); }
        }


        private bool check;

        public bool Check
        {
            get { return check; }
            set { check = value; OnPropertyChanged("Check"); }
        }

        /// <summary>
        /// The position is kept on the item itself; nothing here keeps it in step with the item's
        /// place in RefundReasons.
        /// </summary>
        private int index;

        public int Index
        {
            get { return index; }
            set { index = value; OnPropertyChanged("Index"); }
        }


    }

    /// <summary>
    /// 商品详情
    /// </summary>
    public class GoodDetail
    {
        /// <summary>
        /// Every field, including quantities, prices and amounts, is a string, so numbers must be
        /// parsed before they go into the decimal properties of RefundGoodDetailModel.
        /// </summary>
        public string item_id { get; set; }
        public string code { get; set; }
        public string name { get; set; }
        public string unit { get; set; }
        public string spec { get; set; }
        public string org_qty { get; set; }
        public string org_price { get; set; }
        public string org_amt { get; set; }
        public string qty { get; set; }
        public string price { get; set; }
        public string amt { get; set; }
        public string reason { get; set; }
        public string qty_flag { get; set; }
        public string is_item_gift { get; set; }
        /// <summary>
        /// 默认退货数量是否可以大于已购商品数量
        /// </summary>
        public string is_default_max_qty { get; set; }
    }
}//end namespace Models.Dialogs
