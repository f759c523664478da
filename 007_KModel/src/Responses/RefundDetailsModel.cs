namespace K.Model.Responses
{
    /// <summary>
    /// One returnable line. The org_ fields hold the original sale, while qty, price and amt hold
    /// the amounts being returned now.
    /// </summary>
    public class RefundDetailsModel
    {
        public string order_id { get; set; }
        public string row { get; set; }
        public string line_id { get; set; }
        public string name { get; set; }
        public string code { get; set; }
        /// <summary>
        /// 原单数量
        /// </summary>
        public string org_qty { get; set; }
        /// <summary>
        /// 原单价
        /// </summary>
        public string org_price { get; set; }
        /// <summary>
        /// 原金额
        /// </summary>
        public string org_amt { get; set; }
        /// <summary>
        /// Quantity to return, edited by the cashier unless qty_flag or can_add/can_reduce block
        /// it.
        /// </summary>
        public string qty { get; set; }
        public string price { get; set; }
        public string amt { get; set; }
        /// <summary>
        /// Selected reason for this line.
        /// </summary>
        public string reason { get; set; }
        /// <summary>
        /// 是不是搭配商品  搭配商品的退货必须与原单一致
        /// </summary>
        public string is_match { get; set; }
        /// <summary>
        /// Sales unit and original special price, shown for reference.
        /// </summary>
        public string unit { get; set; }
        public string org_spec_price { get; set; }

        /// <summary>
        /// 非后台必须属性
        /// （后台不要需要传回来）只是前端展示需求
        /// 详情表中字段is_select=1的记录下标
        /// </summary>
        public string first_match_index { get; set; }

        /// <summary>
        /// 是否选中。is_select = 0：未选中,1：选定
        /// </summary>
        public string is_select { get; set; }

        /// <summary>
        /// 是否允许手动增加
        /// can_add默认为空，前端单独增加can_add参数为1则不允许增加
        /// </summary>
        public string can_add { get; set; }

        /// <summary>
        /// 是否允许手动减少
        /// can_reduce默认为空，前端单独增加can_reduce参数为1则不允许减少
        /// </summary>
        public string can_reduce { get; set; }

        /// <summary>
        /// 使用商品的份量计算
        /// qty_flag == 1时使用商品的份量，不能编辑数量
        /// </summary>
        public string qty_flag { get; set; }

        /// <summary>
        /// 达到某条件时默认最大数量
        /// is_default_max_qty == 1表达到某条件时默认最大数量
        /// </summary>
        public string is_default_max_qty { get; set; }

    }
}
