namespace K.Service.Dtos.Ai
{
    /// <summary>
    /// 识别修正参数
    /// </summary>
    public class SetFeedBackDto
    {
        /// <summary>
        /// 识别出的AI编码
        /// </summary>
        public string AICode { get; set; }
        /// <summary>
        /// 修正后的AI编码
        /// </summary>
        public string AICodeNew { get; set; }
        /// <summary>
        /// 商品编码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string ProductName { get; set; }
    }
}
