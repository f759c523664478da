namespace K.Model.Responses
{
    /// <summary>
    /// Response for the about screen: the server's store, terminal, operator and version info.
    /// Every field is a string, so port and online flag come as text and must be parsed by callers.
    /// </summary>
    public class AboutDataModel
    {
        /// <summary>
        /// 环境
        /// </summary>
        public string env { get; set; }
        /// <summary>
        /// erp系统名称
        /// </summary>
        public string erp_name { get; set; }
        /// <summary>
        /// ERP编号
        /// </summary>
        public string erp_no { get; set; }
        /// <summary>
        /// erp系统版本
        /// </summary>
        public string erp_version { get; set; }
        /// <summary>
        /// 浏览器版本
        /// </summary>
        public string front_version { get; set; }
        /// <summary>
        /// 服务器版本
        /// </summary>
        public string serve_version { get; set; }
        /// <summary>
        /// 版本
        /// </summary>
        public string version { get; set; }
        /// <summary>
        /// 公司编号
        /// </summary>
        public string company_no { get; set; }
        /// <summary>
        /// 公司名称
        /// </summary>
        public string company_name { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string branch_no { get; set; }
        /// <summary>
        /// 门店名称
        /// </summary>
        public string branch_name { get; set; }
        /// <summary>
        /// 终端机号
        /// </summary>
        public string mac_no { get; set; }
        /// <summary>
        /// 营业员编号
        /// </summary>
        public string oper_no { get; set; }
        /// <summary>
        /// 营业员名称
        /// </summary>
        public string oper_name { get; set; }
        /// <summary>
        /// 服务器IP地址
        /// </summary>
        public string server_addr { get; set; }
        /// <summary>
        /// 服务器端口
        /// </summary>
        public string server_port { get; set; }
        /// <summary>
        /// 服务器名称
        /// </summary>
        public string server_name { get; set; }
        /// <summary>
        /// 服务器是否在线
        /// </summary>
        public string server_online { get; set; }
        /// <summary>
        /// 设置终端机型号
        /// </summary>
        public string device_model { get; set; }
        /// <summary>
        /// 终端机ID
        /// </summary>
        public string device_id { get; set; }
        /// <summary>
        /// 仓库编号
        /// </summary>
        public string store_house_no { get; set; }
        /// <summary>
        /// 仓库名称
        /// </summary>
        public string store_house_name { get; set; }
    }
}
