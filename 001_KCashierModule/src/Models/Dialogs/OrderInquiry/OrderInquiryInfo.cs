/*
 * Describes one row of the order inquiry list: index, order type and state, id, amount, time and
 * card number as text, brushes for the type badge, a check flag, a last-row flag, and four
 * operations. Each operation is an OrderInquiryOper object. Print, return and back-change also
 * have a Visibility that starts Collapsed, so those buttons stay hidden until a caller sets them
 * to Visible. Every setter stores the value and raises a change notice named after the property.
 */
using K.Core.Models;
using System.Windows;
using System.Windows.Media;

namespace K.CashierModule.Models.Dialogs.OrderInquiry
{
    public class OrderInquiryInfo : BaseModel
    {
        private string index;
        /// <summary>
        /// 序号
        /// </summary>
        public string Index
        {
            get { return index; }
            set
            {
                index = value;
                this.OnPropertyChanged("Index");
            }
        }

        /// <summary>
        /// Brushes are held as WPF Brush objects, unlike the dialog's colour strings; both start
        /// null, so no badge colour exists until assigned.
        /// </summary>
        private System.Windows.Media.Brush orderTypeBackColor;
        /// <summary>
        /// 会员标识背景色
        /// </summary>
        public System.Windows.Media.Brush OrderTypeBackColor
        {
            get { return orderTypeBackColor; }
            set
            {
                orderTypeBackColor = value;
                this.OnPropertyChanged("OrderTypeBackColor");
            }
        }

        private System.Windows.Media.Brush orderTypeForColor;
        /// <summary>
        /// 会员标识字色
        /// </summary>
        public System.Windows.Media.Brush OrderTypeForColor
        {
            get { return orderTypeForColor; }
            set
            {
                orderTypeForColor = value;
                this.OnPropertyChanged("OrderTypeForColor");
            }
        }

        private string orderTypeName;
        /// <summary>
        /// 订单类型名称
        /// </summary>
        public string OrderTypeName
        {
            get { return orderTypeName; }
            set
            {
                orderTypeName = value;
                this.OnPropertyChanged("OrderTypeName");
            }
        }

        private string orderType;
        /// <summary>
        /// 订单类型
        /// </summary>
        public string OrderType
        {
            get { return orderType; }
            set
            {
                orderType = value;
                this.OnPropertyChanged("OrderType");
            }
        }
        private string orderState;
        /// <summary>
        /// 订单状态
        /// </summary>
        public string OrderState
        {
            get { return orderState; }
            set
            {
                orderState = value;
                this.OnPropertyChanged("OrderState");
            }
        }
        private string orderId;
        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderId
        {
            get { return orderId; }
            set
            {
                orderId = value;
                this.OnPropertyChanged("OrderId");
            }
        }
        /// <summary>
        /// Amount and time are display text; nothing here parses or formats them.
        /// </summary>
        private string orderAmt;
        /// <summary>
        /// 订单金额
        /// </summary>
        public string OrderAmt
        {
            get { return orderAmt; }
            set
            {
                orderAmt = value;
                this.OnPropertyChanged("OrderAmt");
            }
        }

        private string orderTime;
        /// <summary>
        /// 时间
        /// </summary>
        public string OrderTime
        {
            get { return orderTime; }
            set
            {
                orderTime = value;
                this.OnPropertyChanged("OrderTime");
            }
        }
        /// <summary>
        /// Card number defaults to an empty string rather than null, unlike the other text fields
        /// in this row.
        /// </summary>
        private string orderVipId = "";
        /// <summary>
        /// 卡号
        /// </summary>
        public string OrderVipId
        {
            get { return orderVipId; }
            set {
                orderVipId = value;
                this.OnPropertyChanged("OrderVipId");
            }
        }
        /// <summary>
        /// 是否选中
        /// </summary>
        private bool check;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool Check
        {
            get { return check; }
            set
            {
                check = value;
                this.OnPropertyChanged("Check");
            }
        }

        /// <summary>
        /// IsLast starts false; nothing in this class sets it from the row's position, so the
        /// list's owner marks the final row.
        /// </summary>
        private bool islast;
        /// <summary>
        /// 最后
        /// </summary>
        public bool IsLast
        {
            get { return islast; }
            set
            {
                islast = value;
                this.OnPropertyChanged("IsLast");
            }
        }
       
        private string _operStr;

        /// <summary>
        /// Operation text, stored as given with a change notice.
        /// </summary>
        public string OperStr
        {
            get { return _operStr; }
            set { _operStr = value; this.OnPropertyChanged("OperStr"); }
        }

        private Visibility _operPrintVis = Visibility.Collapsed;
        /// <summary>
        /// 补打按钮
        /// </summary>
        public Visibility OperPrintVis
        {
            get { return _operPrintVis; }
            set { _operPrintVis = value; this.OnPropertyChanged("OperPrintVis"); }
        }
        /// <summary>
        /// 退货
        /// </summary>
        private Visibility _operReturnVis = Visibility.Collapsed;
        public Visibility OperReturnVis
        {
            get { return _operReturnVis; }
            set { _operReturnVis = value; this.OnPropertyChanged("OperReturnVis"); }
        }
        /// <summary>
        /// 找零
        /// </summary>
        private Visibility _operBackChangeVis = Visibility.Collapsed;
        public Visibility OperBackChangeVis
        {
            get { return _operBackChangeVis; }
            set { _operBackChangeVis = value; this.OnPropertyChanged("OperBackChangeVis"); }
        }

        /// <summary>
        /// OperCheck has no matching visibility property, unlike the other three operations; each
        /// operation object starts null.
        /// </summary>
        private OrderInquiryOper _operCheck;

        public OrderInquiryOper OperCheck
        {
            get { return _operCheck; }
            set { _operCheck = value; this.OnPropertyChanged("OperCheck"); }
        }
        private OrderInquiryOper _operPrint;

        public OrderInquiryOper OperPrint
        {
            get { return _operPrint; }
            set { _operPrint = value; this.OnPropertyChanged("OperPrint"); }
        }


        private OrderInquiryOper _operReturn;

        public OrderInquiryOper OperReturn
        {
            get { return _operReturn; }
            set { _operReturn = value; this.OnPropertyChanged("OperReturn"); }
        }

        private OrderInquiryOper _operBackChange;

        public OrderInquiryOper OperBackChange
        {
            get { return _operBackChange; }
            set { _operBackChange = value; this.OnPropertyChanged("OperBackChange"); }
        }

        /// <summary>
        /// The invoice print message is kept at row level. OrderInquiryOper also has a
        /// PrintInvoiceMsg, and nothing here copies one into the other.
        /// </summary>
        private string print_invoice_msg;

        public string Print_invoice_msg
        {
            get { return print_invoice_msg; }
            set { print_invoice_msg = value; this.OnPropertyChanged("Print_invoice_msg"); }
        }
      

    }
}
