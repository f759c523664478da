namespace K.Model.Responses
{
    /// <summary>
    /// Image region in integer pixels. left and top are offsets, width and height the size, so the
    /// far edge is left plus width.
    /// </summary>
    public class AiImageModel
    {
        /// <summary>
        /// 偏移量X
        /// </summary>
        public int left { get; set; }

        /// <summary>
        /// 偏移量Y
        /// </summary>
        public int top { get; set; }

        /// <summary>
        /// 图片宽度
        /// </summary>
        public int width { get; set; }

        /// <summary>
        /// 图片高度
        /// </summary>
        public int height { get; set; }
    }
}
