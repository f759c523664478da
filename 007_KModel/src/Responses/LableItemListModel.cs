namespace K.Model.Responses
{
    /// <summary>
    /// 标签商品
    /// </summary>
    public class LableItemListModel
    {
        /// <summary>
        /// 分类编码
        /// </summary>
        public string Cls_no { get; set; }
        /// <summary>
        /// 行号
        /// </summary>
        public string Row { get; set; }
        /// <summary>
        /// 条码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 短码
        /// </summary>
        public string Short_Code { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 计量单位
        /// </summary>
        public string Unit { get; set; }
        /// <summary>
        /// 0 散鲜货 1非散鲜货
        /// </summary>
        public string Fresh_type { get; set; }
        /// <summary>
        /// 价格类型 0 非促销 1促销
        /// </summary>
        public string Price_type { get; set; }
        /// <summary>
        /// 是否允许退货 0 正常 1 禁止退货 2客户定制
        /// </summary>
        public string Qty_Flag { get; set; }
        /// <summary>
        /// 标签价
        /// </summary>
        public string Org_Price { get; set; }
        /// <summary>
        /// 销售价
        /// </summary>
        public string Sale_Price { get; set; }
    }
}
