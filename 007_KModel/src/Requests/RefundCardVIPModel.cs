/*
 * Request to refund a member card or its balance; e_change marks an old-for-new swap and the
 * balance travels as text.
 */
namespace K.Model.Requests
{
    public class RefundCardVIPModel
    {
        //token标识
        public string token { get; set; }

        //会员卡号
        public string vip_no { get; set; }

        //会员卡余额
        public string balance { get; set; }

        //以旧换新填"1"
        public string e_change { get; set; }

        //退卡或退款
        public string is_refund_vip { get; set; }
    }
}
