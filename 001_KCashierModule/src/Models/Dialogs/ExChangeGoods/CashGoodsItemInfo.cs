/*
 * Holds one selectable goods entry for the exchange-goods picker. It stores text fields for codes,
 * names, class, spec, unit and price, a sale flag with its message, and view state for selection,
 * a prompt and the tile's height. Every setter stores the value and then calls BaseModel's
 * OnPropertyChanged with a string literal equal to the property name, so renaming a property means
 * changing that literal too. CashGoodsModel keeps these entries in its Items collection and its
 * Item property.
 */
using K.Core.Models;
using System.Windows;

namespace K.CashierModule.Models.Dialogs.ExChangeGoods
{
    public class CashGoodsItemInfo : BaseModel
    {
        private string _row;
        public string row { get { return _row; } set { _row = value; this.OnPropertyChanged("row"); } }

        private string _item_code;
        public string item_code { get { return _item_code; } set { _item_code = value; this.OnPropertyChanged("item_code"); } }

        private string _name;
        public string name { get { return _name; } set { _name = value; this.OnPropertyChanged("name"); } }

        private string _item_no;
        public string item_no { get { return _item_no; } set { _item_no = value; this.OnPropertyChanged("item_no"); } }

        private string _key;
        public string key { get { return _key; } set { _key = value; this.OnPropertyChanged("key"); } }

        private string _item_cls_no;
        public string item_cls_no { get { return _item_cls_no; } set { _item_cls_no = value; this.OnPropertyChanged("item_cls_no"); } }

        private string _item_cls_name;
        public string item_cls_name { get { return _item_cls_name; } set { _item_cls_name = value; this.OnPropertyChanged("item_cls_name"); } }

        private string _item_spec;
        public string item_spec { get { return _item_spec; } set { _item_spec = value; this.OnPropertyChanged("item_spec"); } }

        private string _unit;
        public string unit { get { return _unit; } set { _unit = value; this.OnPropertyChanged("unit"); } }

        /// <summary>
        /// Price is kept as text, not a number; nothing in this class parses or checks it, so any
        /// string, including null or empty, is stored as given.
        /// </summary>
        private string _price;
        public string price { get { return _price; } set { _price = value; this.OnPropertyChanged("price"); } }

        /// <summary>
        /// sale_status and sale_msg travel as a flag and its text, but the class does not tie them
        /// together, so setting one leaves the other unchanged.
        /// </summary>
        private bool _sale_status;
        public bool sale_status { get { return _sale_status; } set { _sale_status = value; this.OnPropertyChanged("sale_status"); } }

        private string _sale_msg;
        public string sale_msg { get { return _sale_msg; } set { _sale_msg = value; this.OnPropertyChanged("sale_msg"); } }

        /// <summary>
        /// Backing field for IsSelect; it starts false, so a new entry is unselected until
        /// something sets it.
        /// </summary>
        private bool isselect;
        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsSelect
        {
            get { return isselect; }
            set
            {
                isselect = value;
                this.OnPropertyChanged("IsSelect");
            }
        }

        private string msg;
        /// <summary>
        /// 提示
        /// </summary>
        public string Msg
        {
            get { return msg; }
            set
            {
                msg = value;
                this.OnPropertyChanged("Msg");
            }
        }

        /// <summary>
        /// Starts at 0.0 and is stored exactly as given, with no lower bound or rounding.
        /// </summary>
        private double borderHeight;
        /// <summary>
        /// 区块高度
        /// </summary>
        public double BorderHeight
        {
            get { return borderHeight; }
            set
            {
                borderHeight = value;
                this.OnPropertyChanged("BorderHeight");
            }
        }
    }
}
