namespace K.Model.Requests
{
    /// <summary>
    /// Exchange goods query. operate 1 refreshes; operate 2 is entry by number, the case that goes
    /// with code.
    /// </summary>
    public class ExChangeGoodsQueryModel
    {
        /// <summary>
        /// token标识
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 操作标识1:刷新;2:号码录入
        /// </summary>
        public string operate { get; set; }

        /// <summary>
        /// 商品代码
        /// </summary>
        public string code { get; set; }


    }
}
