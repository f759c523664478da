/*
 * Request to move a member from an old card number to a new one.
 */
namespace K.Model.Requests
{
    public class ReplaceCardModel
    {
        //token标识
        public string token { get; set; }

        //旧会员卡号
        public string old_vip_no { get; set; }

        //新会员卡号
        public string new_vip_no { get; set; }
    }
}
