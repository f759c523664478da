/*
 * Carries sign-out, sign-in, switch, store change and other-account requests: account and
 * password, server type and name, company, branch and POS codes, warehouse and salesperson, and
 * flags for consignment, takeout, practice and the new UI. All values are strings, so yes/no flags
 * travel as text.
 */
namespace K.Model.Requests
{
    /// <summary>
    /// Property names mix PascalCase and snake_case; a serializer that keeps names as written sends
    /// both styles side by side.
    /// </summary>
    public class LoginModel
    {
        //业务场景0.签退；1.签到；2.切换；3.换店；4.他人账户
        public string Scene { get; set; }

        //账号
        public string Account { get; set; }

        //密码
        public string Password { get; set; }

        //服务器类型
        public string Server_Type { get; set; }

        //服务器参数
        public string Server_Name { get; set; }

        //公司代码
        public string Company_Code { get; set; }

        //门店代码
        public string Branch_Code { get; set; }

        //收银机代码
        public string Pos_Code { get; set; }

        //仓库代码(0001为默认仓库，表示不启用多仓）
        public string store_house_no { get; set; }

        //营业员员工id
        public string shop_admin_id { get; set; }

        //是否使用代销
        public string is_proxy { get; set; }

        //是否使用外卖
        public string is_takeout { get; set; }

        //是否使用练习生
        public string is_practice { get; set; }

        //ERP系统代码
        public string erp_no { get; set; }

        //共享账户id
        public string share_setting_id { get; set; }

        //是否使用新界面
        public string is_new_ui { get; set; }

        //操作模式,1-收银，2-盘点，3-配送
        public string operation_mode { get; set; }

        //主题类型：no=默认、big=折叠
        public string theme_type { get; set; }
    }
}
