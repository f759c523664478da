/*
 * Represents one item category: its name, tab number, row, a check flag, a width, its items and an
 * AI flag, each setter storing the value and calling OnPropertyChanged with the property name.
 */
using K.Core.Models;
using System.Collections.Generic;

namespace K.CashierModule.Models
{
    public class ItemCls : BaseModel
    {
        private bool _isCheck;

        public bool IsCheck
        {
            get { return _isCheck; }
            set { _isCheck = value; OnPropertyChanged("IsCheck"); }
        }

        /// <summary>
        /// The property keeps the lowercase name tab_no, and its notification passes the same
        /// string, so the two must change together.
        /// </summary>
        private string _tab_no;

        public string tab_no
        {
            get { return _tab_no; }
            set { _tab_no = value; OnPropertyChanged("tab_no"); }
        }

        private int _row;

        public int Row
        {
            get { return _row; }
            set { _row = value; OnPropertyChanged("Row"); }
        }

        private string _itemClsName;

        public string ItemClsName
        {
            get { return _itemClsName; }
            set { _itemClsName = value; OnPropertyChanged("ItemClsName"); }
        }

        private float _with;

        public float With
        {
            get { return _with; }
            set { _with = value; OnPropertyChanged("With"); }
        }

        /// <summary>
        /// Starts null and is a List, so adding items in place raises no notification; only
        /// assigning a new list does.
        /// </summary>
        private List<Item> _items;

        public List<Item> Items
        {
            get { return _items; }
            set { _items = value; OnPropertyChanged("Items"); }
        }

        private bool _isAi;

        /// <summary>
        /// 是否 AI 识别分类
        /// </summary>
        public bool IsAi
        {
            get { return _isAi; }
            set { _isAi = value; OnPropertyChanged("IsAi"); }
        }
    }
}
