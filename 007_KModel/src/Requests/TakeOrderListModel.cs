namespace K.Model.Requests
{
    /// <summary>
    /// 外卖订单的请求参数
    /// </summary>
    public class TakeOrderListModel
    {
        /// <summary>
        /// 令牌
        /// </summary>
        public string token { get; set; }
        /// <summary>
        /// 外卖平台ID
        /// </summary>
        public string platform_id { get; set; }
        /// <summary>
        /// 查询状态
        /// </summary>
        public string search_status { get; set; }
        /// <summary>
        /// 接单状态
        /// </summary>
        public string order_status_id { get; set; }
        /// <summary>
        /// 配送状态
        /// </summary>
        public string pick_up_state { get; set; }
        /// <summary>
        /// 打印状态
        /// </summary>
        public string print_type_id { get; set; }
        /// <summary>
        /// 要返回的页码
        /// </summary>
        public string page { get; set; }
        /// <summary>
        /// 查询记录数,默认为10条
        /// </summary>
        public string page_size { get; set; }
        /// <summary>
        /// 查询关键字
        /// </summary>
        public string keyword { get; set; }
        /// <summary>
        /// 1:历史外卖单2:有会员支付的外卖单
        /// </summary>
        public string scenc { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public string start_time { get; set; }
        /// <summary>
        /// 截始时间
        /// </summary>
        public string end_time { get; set; }
        /// <summary>
        /// 在响应时返回,用作索引的下一页
        /// </summary>
        public string item_code { get; set; }
    }
}
