namespace K.Service.Dtos.Ai
{
    /// <summary>
    /// 删除或清空训练数据参数
    /// </summary>
    public class DeleteDto
    {
        /// <summary>
        /// AI编码
        /// </summary>
        public string AICode { get; set; }
        /// <summary>
        /// 修正后的AI编码
        /// </summary>
        public string AICodeNew { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string Name { get; set; }
    }
}
