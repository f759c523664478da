namespace K.Model.Responses
{
    /// <summary>
    /// Return settings that bound the default history search.
    /// </summary>
    public class RefundInfoModel
    {
        /// <summary>
        /// 退货模式 1小票退货 2自由退货
        /// </summary>
        public string return_mode { get; set; }

        /// <summary>
        /// “退货”页面默认显示“当天+往前指定天数”最大值
        /// </summary>
        public string return_days_max { get; set; }

        /// <summary>
        /// “退货”入口-搜索历史订单或交易流水时默认值为空；此参数搭配return_days_max参数做判断：
        /// 1、当return_days_max为0时，默认查询所有退货小票；
        /// 2、除此之外，默认查询近7天交易流水
        /// 文案：（1）当return_days_max为0时提示：没有可搜索历史退单的日期；
        /// （2）当return_days_max不为0时提示：没有可搜索的历史退单
        /// </summary>
        public string return_days_max_info { get; set; }
    }
}
