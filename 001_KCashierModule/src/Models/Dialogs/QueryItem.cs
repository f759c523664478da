/*
 * Holds one row of item-query results as a bindable record. Most properties keep a private backing
 * field, and their setters pass the property's own name to OnPropertyChanged, inherited from
 * BaseModel, so views bound to a row can follow edits. The class has no logic of its own: prices,
 * flags and texts are stored exactly as given, with no parsing or validation. Is_Preset_Item and
 * Plu are the only auto-properties, so assigning them raises no change notice.
 */
using K.Core.Models;
using Mapster;

namespace K.CashierModule.Models.Dialogs
{
    public class QueryItem: BaseModel
    {
        /// <summary>
        /// Is_Preset_Item and Plu have no backing field and make no OnPropertyChanged call, so a
        /// value assigned after a view has read them raises no notice.
        /// </summary>
        public string Is_Preset_Item { get; set; }

        public string Plu { get; set; }
        private string row;

        /// <summary>
        /// Each setter stores the value first and notifies second. It never compares with the old
        /// value, so assigning the same Row again still raises a notice.
        /// </summary>
        public string Row
        {
            get
            {
                return row;
            }
            set
            {
                row = value;
                OnPropertyChanged("Row");
            }
        }
        private string code;

        public string Code
        {
            get
            {
                return code;
            }
            set
            {
                code = value;
                OnPropertyChanged("Code");
            }
        }
        private string short_Code;

        public string Short_Code
        {
            get { return short_Code; }
            set
            {
                short_Code = value;
                OnPropertyChanged("Short_Code");
            }
        }
        private string item_no;

        public string Item_No
        {
            get { return item_no; }
            set
            {
                item_no = value;
                OnPropertyChanged("Item_No");
            }
        }
        private string name;

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }
        /// <summary>
        /// The backing field item_clsnoname is public. Code that writes it directly changes the
        /// value without the notice that the Item_ClsNoName setter raises.
        /// </summary>
        public string item_clsnoname;

        public string Item_ClsNoName
        {
            get { return item_clsnoname; }
            set
            {
                item_clsnoname = value;
                OnPropertyChanged("Item_ClsNoName");
            }
        }
        private bool isdis;

        /// <summary>
        /// IsDis, State and IsSelect are plain bools, so they start false on a new row until
        /// something sets them.
        /// </summary>
        public bool IsDis
        {
            get
            {
                return isdis;
            }
            set
            {
                isdis = value;
                OnPropertyChanged("IsDis");
            }
        }
        /// <summary>
        /// Org_Price and Sale_Price are held as strings, and nothing here converts or compares
        /// them. Any arithmetic on prices has to parse them first and deal with a null or
        /// non-numeric value.
        /// </summary>
        private string org_price;

        public string Org_Price
        {
            get
            {
                return org_price;
            }
            set
            {
                org_price = value;
                OnPropertyChanged("Org_Price");
            }
        }
        private string sale_price;

        public string Sale_Price
        {
            get
            {
                return sale_price;
            }
            set
            {
                sale_price = value;
                OnPropertyChanged("Sale_Price");
            }
        }
        private string spec;

        public string Spec
        {
            get
            {
                return spec;
            }
            set
            {
                spec = value;
                OnPropertyChanged("Spec");
            }
        }
        private string unit;

        public string Unit
        {
            get
            {
                return unit;
            }
            set
            {
                unit = value;
                OnPropertyChanged("Unit");
            }
        }
        private bool state;

        public bool State
        {
            get { return state; }
            set
            {
                state = value;
                OnPropertyChanged("State");
            }
        }
        private string sale_msg;

        public string Sale_Msg
        {
            get { return sale_msg; }
            set
            {
                sale_msg = value;
                OnPropertyChanged("sale_msg");
            }
        }
        private bool isselect;

        public bool IsSelect
        {
            get
            {
                return isselect;
            }
            set
            {
                isselect = value;
                OnPropertyChanged("IsSelect");
            }
        }
        private string disInfo;
        public string DisInfo
        {
            get { return disInfo; }
            set { disInfo = value; OnPropertyChanged("DisInfo"); }
        }
        private string msg;
        public string Msg
        {
            get { return msg; }
            set { msg = value; OnPropertyChanged("Msg"); }
        }

        /// <summary>
        /// BorderHeight is stored per row and nothing in this class computes it, so each row
        /// carries whatever height its creator assigned, or 0 by default.
        /// </summary>
        private double borderHeight;
        public double BorderHeight
        {
            get { return borderHeight; }
            set { borderHeight = value; OnPropertyChanged("BorderHeight"); }
        }

        /// <summary>
        /// IsQuery is a string, unlike the bool flags IsDis, State and IsSelect, so code testing it
        /// must compare text rather than a boolean.
        /// </summary>
        private string _isQuery;

        public string IsQuery
        {
            get { return _isQuery; }
            set { _isQuery = value; OnPropertyChanged("IsQuery"); }
        }

        private string _key;

        public string Key
        {
            get { return _key; }
            set { _key = value; OnPropertyChanged("Key"); }
        }
    }
}
