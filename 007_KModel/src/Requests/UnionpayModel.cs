namespace K.Model.Requests
{
    /// <summary>
    /// 银联快捷支付请求参数
    /// </summary>
    public class UnionpayModel
    {
        //token标识
        public string token { get; set; }
    }
}
