namespace K.Model.Responses
{
    /// <summary>
    /// 登录界面通用的数据
    /// </summary>
    public class UserModel
    {
        /// <summary>
        /// 登录成功的标识
        /// </summary>
        public string Token { get; set; }

        /// <summary>
        /// 用户编码
        /// </summary>
        public string User_Code { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string User_Name { get; set; }

        /// <summary>
        /// 当前选中的集团编码
        /// </summary>
        public string Company_Code { get; set; }

        /// <summary>
        /// 当前选中的集团名称
        /// </summary>
        public string Company_Name { get; set; }

        /// <summary>
        /// 当前选中的门店编码
        /// </summary>
        public string Branch_Code { get; set; }

        /// <summary>
        /// 当前选中的门店名称
        /// </summary>
        public string Branch_Name { get; set; }

        /// <summary>
        /// 用户ID
        /// </summary>
        public string user_id { get; set; }

        /// <summary>
        /// 卡接口
        /// </summary>
        public string Card_Erp_Type { get; set; }

        /// <summary>
        /// 卡接口实际对接
        /// </summary>
        public string Card_Erp_Type_Actuality { get; set; }

        /// <summary>
        /// POS编码
        /// </summary>
        public string Pos_Id { get; set; }

        /// <summary>
        /// 当前所在仓库编码
        /// </summary>
        public string store_house_no { get; set; }

        /// <summary>
        /// 当前所在仓库名称
        /// </summary>
        public string store_house_name { get; set; }

        /// <summary>
        /// 经营模式编码
        /// </summary>
        public string erp_no { get; set; }

        /// <summary>
        /// 经营模式名称
        /// </summary>
        public string erp_name { get; set; }
    }
}
