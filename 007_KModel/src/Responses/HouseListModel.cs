namespace K.Model.Responses
{
    /// <summary>
    /// Property names are lower case to match the server's JSON keys, because no JsonProperty
    /// attributes are used in this class.
    /// </summary>
    public class HouseListModel
    {
        /// <summary>
        /// token
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 当前场景 (0:验收 1:销售)
        /// </summary>
        public string scene { get; set; }
        /// <summary>
        /// 当前机器类型 0:ipos; 1:erp;
        /// </summary>
        public string server_type { get; set; }
        /// <summary>
        /// 当前机器ip
        /// </summary>
        public string server_name { get; set; }
        /// <summary>
        /// 当前pos号
        /// </summary>
        public string pos_code { get; set; }
        /// <summary>
        /// 分库号
        /// </summary>
        public string store_house_no { get; set; }
        /// <summary>
        /// isp
        /// </summary>
        public string erp_no { get; set; }
        /// <summary>
        /// 公司编号
        /// </summary>
        public string company_no { get; set; }
        /// <summary>
        /// 分店编号
        /// </summary>
        public string branch_no { get; set; }
        /// <summary>
        /// 管理员编号
        /// </summary>
        public string shop_admin_id { get; set; }
    }
}
