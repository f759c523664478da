/*
 * Carries a detection result: a return code, a message and a list of items, each pairing an id
 * with a score.
 */
using System.Collections.Generic;

namespace K.Service.Dtos.Ai
{
    public class AutoDetectDataDto
    {
        /// <summary>
        /// Starts Items as an empty list rather than null, though the public setter can still
        /// replace it.
        /// </summary>
        public AutoDetectDataDto()
        {
            Items = new List<AutoDetectItem>();
        }
        public List<AutoDetectItem> Items { get; set; }
        /// <summary>
        /// 返回代码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 返回消息
        /// </summary>
        public string Message { get; set; }
    }

    /// <summary>
    /// 识别出的一件商品及其置信度
    /// </summary>
    public class AutoDetectItem
    {
        public string Id { get; set; }
        public double Score { get; set; }
    }
}
