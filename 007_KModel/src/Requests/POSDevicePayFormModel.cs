namespace K.Model.Requests
{
    /// <summary>
    /// 会员快捷支付（POS 设备付款）请求参数，字段均为字符串
    /// </summary>
    public class POSDevicePayFormModel
    {
        //token标识
        public string token { get; set; }

        //支付宝支付码
        public string qr_code { get; set; }

        //微信支付码
        public string wx_auth_code { get; set; }

        //支付金额
        public string amount { get; set; }

        //支付方式编码
        public string pay_type { get; set; }

        //支付方式名称
        public string pay_name { get; set; }

        //会员ID
        public string vip_id { get; set; }

        //会员昵称
        public string vip_name { get; set; }

        //订单金额
        public string order_amount { get; set; }

        //会员折扣后的金额
        public string vip_paid_amount { get; set; }

        //商品明细
        public string subject_values { get; set; }

        //是否已验证密码
        public string verified_pwd { get; set; }
    }
}
