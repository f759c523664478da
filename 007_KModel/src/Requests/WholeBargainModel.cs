namespace K.Model.Requests
{
    /// <summary>
    /// 整单抹零请求参数
    /// </summary>
    public class WholeBargainModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 操作类型：0：优惠金额，1：直接金额
        /// </summary>
        public string operate { get; set; }
        /// <summary>
        /// 优惠金额
        /// </summary>
        public string bargain { get; set; }
        /// <summary>
        /// 场景
        /// </summary>
        public string scene { get; set; }
    }
}
