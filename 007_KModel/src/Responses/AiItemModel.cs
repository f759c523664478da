namespace K.Model.Responses
{
    /// <summary>
    /// Empty type with no members; a payload bound to it keeps nothing.
    /// </summary>
    public class AiItemModel
    {
    }

    /// <summary>
    /// Maps an AI recognition code to a product. key holds item_info.item_no and code holds the
    /// barcode, so they are different identifiers.
    /// </summary>
    public class AiItem
    {
        /// <summary>
        /// AI对应item_info.item_no
        /// </summary>
        public string key { get; set; }

        /// <summary>
        /// 商品编码（条形码）
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// ai编码
        /// </summary>
        public string ai_code { get; set; }
    }
}
