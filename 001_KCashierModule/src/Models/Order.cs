using K.Core.Models;

namespace K.CashierModule.Models
{
    /// <summary>
    /// One order row in the refund query list; the lowercase names match the record fields as
    /// stored.
    /// </summary>
    public class Order : BaseModel
    {
        #region Properties

        /// <summary>
        /// 订单序列
        /// </summary>
        public string line_id { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        public string order_id { get; set; }

        /// <summary>
        /// 订单时间
        /// </summary>
        public string create_time { get; set; }

        /// <summary>
        /// 销售日期
        /// </summary>
        public string sale_time { get; set; }

        /// <summary>
        /// 订单金额
        /// </summary>
        public string sum_amt { get; set; }

        /// <summary>
        /// 会员卡号
        /// </summary>
        public string vip_no { get; set; }

        /// <summary>
        /// 会员手机号
        /// </summary>
        public string vip_phone { get; set; }

        /// <summary>
        /// 退货状态
        /// </summary>
        public string return_status { get; set; }

        /// <summary>
        /// Only Check notifies; the other fields are fixed once loaded.
        /// </summary>
        private bool check;

        /// <summary>
        /// 选中状态
        /// </summary>
        public bool Check
        {
            get
            {
                return check;
            }

            set
            {
                check = value;
                OnPropertyChanged("Check");
            }
        }

        #endregion
    }
}
