namespace K.Service.Dtos.Ai
{
    /// <summary>
    /// AI训练数据校正结果
    /// </summary>
    public class AIPicAdaptorDto
    {
        /// <summary>
        /// 成功数量
        /// </summary>
        public int SuccessCount { get; set; }
        /// <summary>
        /// 失败数量
        /// </summary>
        public int FailCount { get; set; }
    }
}
