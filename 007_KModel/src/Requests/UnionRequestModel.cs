namespace K.Model.Requests
{
    /// <summary>
    /// One sale line for a bank-card request. Quantity and amount are kept as strings, so whatever
    /// formats them sets the text sent.
    /// </summary>
    public class UnionRequestModel
    {
        /// <summary>
        /// 商品编号
        /// </summary>
        public string ItemNo { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string ItemName { get; set; }
        /// <summary>
        /// 销售数量
        /// </summary>
        public string SaleQty { get; set; }
        /// <summary>
        /// 销售金额
        /// </summary>
        public string SalePrice { get; set; }
    }
}
