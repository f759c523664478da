using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 订单查询返回值
    /// </summary>
    public class OrderQueryListModel
    {
        /// <summary>
        /// 查询出来的订单列表
        /// </summary>
        public List<QueryListModel> list { get; set; }
        /// <summary>
        /// 总页数
        /// </summary>
        public int total_page { get; set; }
        /// <summary>
        /// 当前页数
        /// </summary>
        public int current_page { get; set; }
        /// <summary>
        /// 当前传入的时间行号值
        /// </summary>
        public string current_line_id { get; set; }
        /// <summary>
        /// 总条数
        /// </summary>
        public int total_count { get; set; }
        /// <summary>
        /// 是否同步服务器（1-是，其他-否） 
        /// </summary>
        public string is_sync { get; set; }
    }
}
