/*
 * Request naming an exchange or gift screen action by the numeric codes listed on operate.
 */
namespace K.Model.Requests
{
    public class ExchangeGivePageModel
    {
        //token标识
        public string token { get; set; }

        //业务场景；1.兑换；2.赠送
        public string scene { get; set; }

        //页面操作标识；1.主动明细明细屏；2.主动付款屏：3.单据详情查看；4.当前转辅助；5.辅助转主动
        public string operate { get; set; }


    }
}
