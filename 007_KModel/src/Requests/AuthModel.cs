/*
 * Carries login or authorization input: token, user number, password, code, and an auth type with
 * its value.
 */
namespace K.Model.Requests
{
    public class AuthModel
    {
        public string token { get; set; }

        public string user_no { get; set; }

        public string password { get; set; }

        public string code { get; set; }

        public string auth_type { get; set; }

        public string auth_value { get; set; }


    }
}
