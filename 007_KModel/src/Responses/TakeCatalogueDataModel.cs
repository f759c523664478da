using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 外卖目录
    /// </summary>
    public class TakeCatalogueDataModel
    {
        /// <summary>
        /// 未处理订单数量
        /// </summary>
        public string untreated_count { get; set; }

        /// <summary>
        /// 外卖平台目录
        /// </summary>
        public List<TakePlatform> takeout_platforms { get; set; }

        /// <summary>
        /// 门店订单状态目录
        /// </summary>
        public List<TakeOrderState> order_status { get; set; }

        /// <summary>
        /// 退款订单状态目录
        /// </summary>
        public List<TakeOrderState> refund_status { get; set; }

        /// <summary>
        /// 要打印的小票
        /// </summary>
        public List<TakeOrderPrintType> print_types { get; set; }
    }

    /// <summary>
    /// 外卖平台目录
    /// </summary>
    public class TakePlatform
    {
        /// <summary>
        /// 平台编码
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 平台名称
        /// </summary>
        public string name { get; set; }
    }

    /// <summary>
    /// 门店订单状态目录
    /// </summary>
    public class TakeOrderState
    {
        /// <summary>
        /// 键值
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 订单数量
        /// </summary>
        public string count { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public string name { get; set; }
    }


    /// <summary>
    /// Ticket kinds to print for takeout orders. count holds the number of copies as a string.
    /// </summary>
    public class TakeOrderPrintType
    {
        /// <summary>
        /// 键值
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 打印小票名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 打印小票数量
        /// </summary>
        public string count { get; set; }
    }


}
