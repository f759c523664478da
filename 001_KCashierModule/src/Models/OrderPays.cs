using K.Core.Models;

namespace K.CashierModule.Models
{
    /// <summary>
    /// 退货查询中原单的一行付款
    /// </summary>
    public class OrderPays : BaseModel
    {
        public string line_id { get; set; }

        /// <summary>
        /// 付款方式编码
        /// </summary>
        public string pay_no { get; set; }

        /// <summary>
        /// 付款方式名称
        /// </summary>
        public string pay_name { get; set; }

        /// <summary>
        /// 付款金额
        /// </summary>
        public string pay_amt { get; set; }
    }
}
