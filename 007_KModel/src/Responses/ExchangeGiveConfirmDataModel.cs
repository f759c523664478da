namespace K.Model.Responses
{
    /// <summary>
    /// Flags after exchange and gift confirmation, each 0 or 1.
    /// </summary>
    public class ExchangeGiveConfirmDataModel
    {
        /// <summary>
        /// 是否有兑换 0-没有需要兑换商品,1-有需要兑换商品
        /// </summary>
        public string has_exchange { get; set; }

        /// <summary>
        /// 是否有赠送 0-没有可赠送数量,1-有可送赠送数量
        /// </summary>
        public string has_gift { get; set; }

        /// <summary>
        /// 是否直接结账 0-不直接结账,1-直接结账
        /// </summary>
        public string is_quick_pay { get; set; }

        /// <summary>
        /// 条形码支付 0-关闭,1-使用
        /// </summary>
        public string member_code_pay { get; set; }
    }
}
