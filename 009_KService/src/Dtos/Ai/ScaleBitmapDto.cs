namespace K.Service.Dtos.Ai
{
    /// <summary>
    /// 秤盘图片
    /// </summary>
    public class ScaleBitmapDto
    {
        /// <summary>
        /// 返回代码
        /// </summary>
        public string Code { get; set; }
        /// <summary>
        /// 返回消息
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// 图片Base64
        /// </summary>
        public string ImageBase64 { get; set; }
    }
}
