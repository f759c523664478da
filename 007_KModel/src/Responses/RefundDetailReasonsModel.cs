namespace K.Model.Responses
{
    /// <summary>
    /// 退单原因
    /// </summary>
    public class RefundDetailReasonsModel
    {
        /// <summary>
        /// Display text and id of a refund reason; is_disabled and is_default are "1"/"0" strings.
        /// </summary>
        public string name { get; set; }
        public string id { get; set; }
        /// <summary>
        /// 是否禁用： 1：禁用 0：不禁用
        /// </summary>
        public string is_disabled { get; set; }
        /// <summary>
        /// 是否默认  1:是 0:否
        /// </summary>
        public string is_default { get; set; }
    }
}
