namespace K.Model.Responses
{
    /// <summary>
    /// 银联相关model
    /// </summary>
    public class UnionPayDataModel
    {
        /// <summary>
        /// 0到90的一个三十间隔格无，如30
        /// 0表示时间格到中间域则不执行方法，如03表示到03s的时候执行operate这个方法
        /// 90表示检测退出设备的时候执行到此方法
        /// </summary>
        public string operate { get; set; }
        /// <summary>
        /// 0表示没有deno
        /// 1表示有deno
        /// </summary>
        public string assist { get; set; }
    }
   
}
