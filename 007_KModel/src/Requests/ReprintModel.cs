/*
 * Reprint or query request for a coupon code, with card type and status filters; operate picks
 * which.
 */
namespace K.Model.Requests
{
    public class ReprintModel
    {
        //token标识
        public string token { get; set; }

        //code
        public string code { get; set; }

        //操作标识0：补打 1.查询
        public string operate { get; set; }

        //现金券类型
        public string card_mode { get; set; }

        //查询卡券状态
        public string status { get; set; }
    }
}
