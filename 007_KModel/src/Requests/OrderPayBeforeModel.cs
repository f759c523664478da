/*
 * Request preparing payment for a repriced or recalled order identified by its number.
 */
namespace K.Model.Requests
{
    public class OrderPayBeforeModel
    {
        //token标识
        public string token { get; set; }

        //业务场景：1.改价付款；2.取单付款
        public string scene { get; set; }

        //单号
        public string code { get; set; }
    }
}
