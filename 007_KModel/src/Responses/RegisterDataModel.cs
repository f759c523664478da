namespace K.Model.Responses
{
    /// <summary>
    /// Registration reply; Pos_Code keeps its capitalised JSON key.
    /// </summary>
    public class RegisterDataModel
    {
        /// <summary>
        /// 注册收银机时的POS机编号返回给ERP
        /// </summary>
        public string Pos_Code { get; set; }

        /// <summary>
        /// 经销商ID
        /// </summary>
        public string erp_no { get; set; }

        /// <summary>
        /// 经销商名称
        /// </summary>
        public string erp_name { get; set; }
    }
}
