namespace K.Model.Responses
{
    /// <summary>
    /// 视频设备信息返回数据
    /// </summary>
    public class VideoSupModel
    {
        /// <summary>
        /// 消息
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public string status { get; set; }
    }
}
