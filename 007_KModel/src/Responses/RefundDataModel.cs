namespace K.Model.Responses
{
    /// <summary>
    /// Refund page payload. Each nested block is filled only by the call that returns it, so any of
    /// them may be null.
    /// </summary>
    public class RefundDataModel
    {
        /// <summary>
        /// Return mode and search-window settings.
        /// </summary>
        public  RefundInfoModel return_info { get; set; }
        public RefundOrderInfoModel order_info { get; set; }
        public RefundOrderBillModel order_bill { get; set; }
        public RefundDetailInfoModel order_detail_info { get; set; }
        /// <summary>
        /// return_check_link 用
        /// </summary>
        public string auth_name { get; set; }
        /// <summary>
        /// return_check_link 用
        /// 授权方式(1管理模式 2应付列表 3退货刷卡或手输会员号 4退货扫描会员码 5验证会员支付密码 6授权密码方式)
        /// </summary>
        public string auth_type { get; set; }

        /// <summary>
        /// 验证授权成功返回的提示内容
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// 文案
        /// </summary>
        public string ok { get; set; }
        /// <summary>
        /// 成功提示框标题
        /// </summary>
        public string title { get; set; }
    }
}
