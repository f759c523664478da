/*
 * Registers a POS terminal: server type and name, company, branch and POS codes, an authorizing
 * employee's code and password, a force flag and a salesperson id.
 */
namespace K.Model.Requests
{
    public class RegisterModel
    {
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

        //授权员工代码
        public string auth_user_code { get; set; }

        //授权员工密码
        public string auth_user_password { get; set; }

        //是否强制登录（1,0）
        public string is_force { get; set; }

        //营业员id（用于NCR机型）
        public string shop_admin_id { get; set; }
    }
}
