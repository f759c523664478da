/*
 * Request to change a member card's amount; the amount and its kind both travel as strings.
 */
namespace K.Model.Requests
{
    public class ChangeICCardModel
    {
        //token标识
        public string token { get; set; }

        //会员号
        public string vip_no { get; set; }

        //本次充值的金额
        public string ic_amount { get; set; }

        //现金、储值、积分表示
        public string amount_type { get; set; }
    }
}
