using K.Model.Requests;

namespace K.Model.Responses
{
    /// <summary>
    /// 会员快捷支付回显model
    /// </summary>
    public class VipFastPayDataModel
    {
        /// <summary>
        /// Operation to carry out. Its value decides whether pay_data or quick_pay_data is used.
        /// </summary>
        public string operate { get; set; }

        /// <summary>
        /// 普通支付参数
        /// </summary>
        public PayDataModel pay_data { get; set; }

        /// <summary>
        /// 快量支付参数
        /// </summary>
        public FastPayVipResultModel quick_pay_data { get; set; }
    }

    /// <summary>
    /// 会员快量支付回显model
    /// </summary>
    public class FastPayVipResultModel : PayVipResultModel
    {
    }
}
