/*
 * Describes one line of a takeout order detail, with most fields kept as strings and no parsing or
 * validation. Only Check, org_qty, qty and the add and subtract image and enabled properties call
 * OnPropertyChanged. The snake_case auto-properties such as price, total_price and refund_qty do
 * not, so a bound view keeps showing their old value if they change after display.
 */
using K.Core.Models;

namespace K.CashierModule.Models.Take
{
    /// <summary>
    /// 出餐详情
    /// </summary>
    public class TakeoutDetailsModel : BaseModel
    {
        private bool check;
        public bool Check
        {
            get => check;
            set { check = value; OnPropertyChanged("Check"); }
        }
        ///可以加offset
        public string can_add { get; set; }
        ///可以减offset
        public string can_reduce { get; set; }
        ///商品编码
        public string code { get; set; }
        ///商品名称
        public string name { get; set; }
        ///原行金额
        public string org_amt { get; set; }
        ///原价
        public string org_price { get; set; }
        ///商品价格
        public string price { get; set; }
        ///行总金额
        public string total_price { get; set; }
        ///原数量
        private string _org_qty;
        public string org_qty { get => _org_qty; set { _org_qty = value; OnPropertyChanged(nameof(org_qty)); } }
        ///原单位价格
        public string org_spec_price { get; set; }
        ///商品数量
        private string _qty;
        /// <summary>
        /// Setting qty does not recompute total_price, does not touch last_qty and does not change
        /// the add or subtract enabled state; none of these updates is done here.
        /// </summary>
        public string qty {
            get => _qty; 
            set
            { 
                _qty = value;
                OnPropertyChanged(nameof(qty));
            }
        }
        ///称重shu
        public string qty_flag { get; set; }

        private string itemAddImg;
        public string ItemAddImg
        {
            get => itemAddImg;
            set { itemAddImg = value; OnPropertyChanged("ItemAddImg"); }
        }

        /// <summary>
        /// ItemAddEnabled and ItemAddImg are independent properties, so setting one never changes
        /// the other.
        /// </summary>
        private bool _itemAddEnabled;
        public bool ItemAddEnabled
        {
            get => _itemAddEnabled;
            set
            {
                _itemAddEnabled = value;
                OnPropertyChanged("ItemAddEnabled");
            }
        }

        private string itemSubImg;
        public string ItemSubImg
        {
            get => itemSubImg;
            set { itemSubImg = value; OnPropertyChanged("ItemSubImg"); }
        }

        private bool _itemSubEnabled;
        public bool ItemSubEnabled
        {
            get => _itemSubEnabled;
            set
            {
                _itemSubEnabled = value;
                OnPropertyChanged("ItemSubEnabled");
            }
        }

        public string item_id { get; set; }
        ///已退数量
        public string refund_qty { get; set; }
        ///明细序列号
        public string line_id { get; set; }

        /// <summary>
        /// 上一次的数量
        /// </summary>
        public string last_qty { get; set; }
    }
}
