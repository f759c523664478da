/*
 * Result of registering a member: the new user id, the member number and the default password.
 */
namespace K.Model.Responses
{
    public class RegisterVIPResultModel
    {
        public string user_id { get; set; }
        public string default_pwd { get; set; }
        public string vip_no { get; set; }
    }
}
