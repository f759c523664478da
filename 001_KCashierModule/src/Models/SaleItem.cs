/*
 * Represents one line of the sales list, bound to views through OnPropertyChanged raised by every
 * setter under the property's own name. Quantities, prices and amounts are held as strings, so
 * formatting and parsing happen in the code that fills the item. Related values sit in separate
 * properties with no code linking them, such as OrgPrice and Org_Price, Price and Amt, or Line_id
 * and the combined LineAndName and LineAndCode, so each must be set by the caller and they drift
 * apart if only one is updated.
 */
using K.Core.Models;

namespace K.CashierModule.Models
{
    public class SaleItem : BaseModel
    {
        /// <summary>
        /// A string, while Row is an int; the two are not linked here.
        /// </summary>
        private string _line_id;

        public string Line_id
        {
            get { return _line_id; }
            set { _line_id = value; OnPropertyChanged("Line_id"); }
        }

        private string _name;

        public string Name
        {
            get { return _name; }
            set { _name = value; OnPropertyChanged("Name"); }
        }

        private string _qty;

        public string Qty
        {
            get { return _qty; }
            set { _qty = value; OnPropertyChanged("Qty"); }
        }

        private string _unit;

        public string Unit
        {
            get { return _unit; }
            set { _unit = value; OnPropertyChanged("Unit"); }
        }

        private string _org_code;

        public string org_code
        {
            get { return _org_code; }
            set { _org_code = value; OnPropertyChanged("org_code"); }
        }

        /// <summary>
        /// A free string with no uniqueness enforced here.
        /// </summary>
        private string _key;

        public string Key
        {
            get { return _key; }
            set { _key = value; OnPropertyChanged("Key"); }
        }

        /// <summary>
        /// An unassigned item holds the enum's default, the member whose value is 0.
        /// </summary>
        private EnumSaleOperatorType _saleOperatorType;

        public EnumSaleOperatorType SaleOperatorType
        {
            get { return _saleOperatorType; }
            set { _saleOperatorType = value; OnPropertyChanged("SaleOperatorType"); }
        }

        /// <summary>
        /// Defaults to 0 before it is set.
        /// </summary>
        private int _row;

        public int Row
        {
            get { return _row; }
            set { _row = value; OnPropertyChanged("Row"); }
        }

        /// <summary>
        /// OrgPrice and Org_Price below have separate backing fields, so setting one leaves the
        /// other unchanged.
        /// </summary>
        private string _orgPrice;

        public string OrgPrice
        {
            get { return _orgPrice; }
            set { _orgPrice = value; OnPropertyChanged("OrgPrice"); }
        }

        private string _promoteAmt;

        public string PromoteAmt
        {
            get { return _promoteAmt; }
            set { _promoteAmt = value; OnPropertyChanged("PromoteAmt"); }
        }

        /// <summary>
        /// OperateFlag and SrcOperatorFlag are separate strings, so one can change while the other
        /// keeps its earlier value.
        /// </summary>
        private string _operateFlag;

        public string OperateFlag
        {
            get { return _operateFlag; }
            set { _operateFlag = value; OnPropertyChanged("OperateFlag"); }
        }

        private string _srcOperatorFlag;

        public string SrcOperatorFlag
        {
            get { return _srcOperatorFlag; }
            set { _srcOperatorFlag = value; OnPropertyChanged("SrcOperatorFlag"); }
        }

        /// <summary>
        /// The control_ strings and control_msg are plain data; nothing here enforces a price,
        /// quantity or discount limit.
        /// </summary>
        private string _control_price;

        public string control_price
        {
            get { return _control_price; }
            set { _control_price = value; OnPropertyChanged("control_price"); }
        }

        private string _control_qty;

        public string control_qty
        {
            get { return _control_qty; }
            set { _control_qty = value; OnPropertyChanged("control_qty"); }
        }

        private string _control_discount;

        public string control_discount
        {
            get { return _control_discount; }
            set { _control_discount = value; OnPropertyChanged("control_discount"); }
        }

        /// <summary>
        /// BoderHeight and BoderWidth are doubles that stay 0 until assigned.
        /// </summary>
        private double _boderHeight;

        public double BoderHeight
        {
            get { return _boderHeight; }
            set { _boderHeight = value; OnPropertyChanged("BoderHeight"); }
        }

        private double _boderWidth;

        public double BoderWidth
        {
            get { return _boderWidth; }
            set { _boderWidth = value; OnPropertyChanged("BoderWidth"); }
        }

        private string _salesNo;

        public string SalesNo
        {
            get { return _salesNo; }
            set { _salesNo = value; OnPropertyChanged("SalesNo"); }
        }

        /// <summary>
        /// LineAndName and LineAndCode are stored, not computed, so they do not follow later
        /// changes to Line_id, Name or Code.
        /// </summary>
        private string _lineAndName;

        public string LineAndName
        {
            get { return _lineAndName; }
            set { _lineAndName = value; OnPropertyChanged("LineAndName"); }
        }

        private string _lineAndCode;

        public string LineAndCode
        {
            get { return _lineAndCode; }
            set { _lineAndCode = value; OnPropertyChanged("LineAndCode"); }
        }

        private string _code;

        public string Code
        {
            get { return _code; }
            set { _code = value; OnPropertyChanged("Code"); }
        }

        private string _price;

        public string Price
        {
            get { return _price; }
            set { _price = value; OnPropertyChanged("Price"); }
        }

        /// <summary>
        /// Not recalculated when Qty or Price change.
        /// </summary>
        private string _amt;

        public string Amt
        {
            get { return _amt; }
            set { _amt = value; OnPropertyChanged("Amt"); }
        }

        private string _sales_name;

        public string sales_name
        {
            get { return _sales_name; }
            set { _sales_name = value; OnPropertyChanged("sales_name"); }
        }

        private string _org_Price;

        public string Org_Price
        {
            get { return _org_Price; }
            set { _org_Price = value; OnPropertyChanged("Org_Price"); }
        }

        /// <summary>
        /// Independent of Amt in the same way Org_Price is of Price.
        /// </summary>
        private string _org_Amt;

        public string Org_Amt
        {
            get { return _org_Amt; }
            set { _org_Amt = value; OnPropertyChanged("Org_Amt"); }
        }

        private string _control_msg;

        public string control_msg
        {
            get { return _control_msg; }
            set { _control_msg = value; OnPropertyChanged("control_msg"); }
        }

        /// <summary>
        /// Defaults to false and is held per line.
        /// </summary>
        private bool _isCheck;

        public bool IsCheck
        {
            get { return _isCheck; }
            set { _isCheck = value; OnPropertyChanged("IsCheck"); }
        }

        /// <summary>
        /// A string with no link to Unit or Name.
        /// </summary>
        private string _spec;

        public string Spec
        {
            get { return _spec; }
            set { _spec = value; OnPropertyChanged("Spec"); }
        }
    }
}
