using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 外卖订单列表
    /// </summary>
    public class TakeOrderListDataModel
    {
        /// <summary>
        /// 列表(List<TakeOrderModel>)
        /// </summary>
        public List<TakeOrderModel> list { get; set; }

        /// <summary>
        /// 当前页
        /// </summary>
        public string cur_page { get; set; }

        /// <summary>
        /// 总页数
        /// </summary>
        public string total_page { get; set; }
    }

}
