using System.Collections.Generic;

namespace K.Service.Dtos.Ai
{
    /// <summary>
    /// 分析模式列表
    /// </summary>
    public class AiModelListDto
    {
        /// <summary>
        /// 当前模式
        /// </summary>
        public AiModelDto CurrentModel { get; set; }
        /// <summary>
        /// 模式列表
        /// </summary>
        public List<AiModelDto> List { get; set; }
    }
}
