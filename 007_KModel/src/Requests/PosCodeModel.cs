/*
 * Request submitting a code with an authorizing employee's code and password, plus consignment and
 * takeout flags as strings.
 */
namespace K.Model.Requests
{
    public class PosCodeModel
    {
        //token标识
        public string token { get; set; }

        //代码
        public string code { get; set; }

        //授权员工代码
        public string auth_user_code { get; set; }

        //授权员工密码
        public string auth_user_password { get; set; }

        //是否使用代销
        public string is_proxy { get; set; }

        //是否使用外卖
        public string is_takeout { get; set; }
    }
}
