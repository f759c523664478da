namespace K.Model.Requests
{
    /// <summary>
    /// 手动打印测试数据的请求实体
    /// </summary>
    public class TakeOrdernewPrintModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 打印标签
        /// </summary>
        public string operate { get; set; }
    }
}
