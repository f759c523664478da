namespace K.Service.Dtos.Ai
{
    /// <summary>
    /// 训练数据操作结果
    /// </summary>
    public class LearningOperateDto
    {
        /// <summary>
        /// 是否成功
        /// </summary>
        public bool Status { get; set; }
        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath { get; set; }
    }
}
