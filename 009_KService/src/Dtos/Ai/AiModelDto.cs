namespace K.Service.Dtos.Ai
{
    /// <summary>
    /// 分析模式
    /// </summary>
    public class AiModelDto
    {
        /// <summary>
        /// 模式编码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 模式名称
        /// </summary>
        public string Name { get; set; }
    }
}
