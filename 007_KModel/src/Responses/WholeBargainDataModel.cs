namespace K.Model.Responses
{
    /// <summary>
    /// 全单议价回显明细
    /// </summary>
    public class WholeBargainDataModel
    {
        /// <summary>
        /// 全单议价信息回显
        /// </summary>
        public WholeBargainInfo bargain_info { get; set; }
        /// <summary>
        /// 授权码
        /// </summary>
        public string auth_name { get; set; }
        /// <summary>
        /// 授权类型
        /// </summary>
        public string auth_type { get; set; }
    }

    /// <summary>
    /// 全单议价
    /// </summary>
    public class WholeBargainInfo
    {
        /// <summary>
        /// 全单议价优惠总金额
        /// </summary>
        public string sum_bargain_amt { get; set; }
        /// <summary>
        /// 全单原始总金额
        /// </summary>
        public string sum_amt { get; set; }
        /// <summary>
        /// 全单议价优惠后应付款
        /// </summary>
        public string sum_paid_amt { get; set; }
    }
}
