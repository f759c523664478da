namespace K.Model.Requests
{
    /// <summary>
    /// Request for bank-card terminal calls. Every field is a string, so the flags go as the
    /// letters Y or N, and operate as call or query.
    /// </summary>
    public class UnionPaySettingModel
    {
        /// <summary>
        /// 银联操作类型(call:发起通讯,query:查询)
        /// </summary>
        public string operate { get; set; }
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 请求报文
        /// </summary>
        public string req_data { get; set; }
        /// <summary>
        /// 银联模式(Y:美团左右KDS,N:默认关闭)
        /// </summary>
        public string mis_flow_mode { get; set; }
        /// <summary>
        /// 银联本地开关(Y:开启,N:关闭)
        /// </summary>
        public string local_only { get; set; }
    }
}
