namespace K.Model.Requests
{
    /// <summary>
    /// 整单折扣请求参数
    /// </summary>
    public class WholeOrderDiscountModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 操作类型：0：折扣，1：直降
        /// </summary>
        public string operate { get; set; }
        /// <summary>
        /// 折扣
        /// </summary>
        public string discount { get; set; }
        /// <summary>
        /// 场景
        /// </summary>
        public string scene { get; set; }
    }
}
