namespace K.Model.Responses
{
    /// <summary>
    /// 全单让价回显明细
    /// </summary>
    public class WholeAllowanceDataModel
    {
        /// <summary>
        /// 全单让价信息回显
        /// </summary>
        public WholeAllowanceInfo allowance_info { get; set; }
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
    /// 全单让价
    /// </summary>
    public class WholeAllowanceInfo
    {
        /// <summary>
        /// 全单让价总金额
        /// </summary>
        public string sum_allowance_amt { get; set; }

        /// <summary>
        /// 全单原始总金额
        /// </summary>
        public string sum_amt { get; set; }

        /// <summary>
        /// 全单让价后应付款
        /// </summary>
        public string sum_paid_amt { get; set; }
    }
}
