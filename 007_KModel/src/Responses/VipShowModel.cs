namespace K.Model.Responses
{
   /// <summary>
   /// A displayed member value. is_icon tells whether it is shown as an image.
   /// </summary>
   public class VipShowModel
    {
        /// <summary>
        /// 实际值
        /// </summary>
        public string value { get; set; }

        /// <summary>
        /// 是否图片显示
        /// </summary>
        public string is_icon { get; set; }
    }
}
