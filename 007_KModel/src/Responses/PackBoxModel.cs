namespace K.Model.Responses
{
    /// <summary>
    /// There is no JSON attribute; the lower-case names must match the server keys.
    /// </summary>
    public class PackBoxModel
    {
        /// <summary>
        /// /// 1、可切换称重和计数
        /// /// 2、重新称重
        /// /// 3、修改包装员
        /// </summary>
        public string operate { get; set; }
        /// <summary>
        /// 补充信息
        /// </summary>
        public string assist { get; set; }
        /// <summary>
        /// 包装盒重量 单位克
        /// </summary>
        public string box_weight { get; set; }
        /// <summary>
        /// 语音
        /// </summary>
        public string ai_voice { get; set; }
    }
}
