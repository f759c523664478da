namespace K.Model.Responses
{
    /// <summary>
    /// One line on a reprinted receipt.
    /// </summary>
    public class ReprintOrderItemModel
    {
        /// <summary>
        /// Row number as a string.
        /// </summary>
        public string row { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string code { get; set; }
        /// <summary>
        /// 商品单位
        /// </summary>
        public string unit { get; set; }
        /// <summary>
        /// 实际销售单价
        /// </summary>
        public string price { get; set; }
        /// <summary>
        /// 原单价
        /// </summary>
        public string org_price { get; set; }
        /// <summary>
        /// 销售数量
        /// </summary>
        public string qty { get; set; }
        /// <summary>
        /// 促销优惠额
        /// </summary>
        public string promote_amt { get; set; }
        /// <summary>
        /// 实际销售额
        /// </summary>
        public string amt { get; set; }
        /// <summary>
        /// ERP盘点机返回的员工编号
        /// </summary>
        public string sales_no { get; set; }
        /// <summary>
        /// 盘点员工
        /// </summary>
        public string sales_name { get; set; }
    }
}
