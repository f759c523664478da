using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 外卖公共model配置
    /// </summary>
    public class TakeoutConfigModel
    {
        /// <summary>
        /// 原因
        /// </summary>
        public List<DeliversModel> reasons { get; set; }

        /// <summary>
        /// Delivery choices by kind: the store's own, the platform's and aggregated ones, all of
        /// the same shape.
        /// </summary>
        public List<DeliversModel> owner_delivers { get; set; }

        /// <summary>
        /// Delivery choices offered by the platform.
        /// </summary>
        public List<DeliversModel> platform_delivers { get; set; }

        /// <summary>
        /// Delivery choices from aggregated providers.
        /// </summary>
        public List<DeliversModel> aggregate_delivers { get; set; }
    }

    /// <summary>
    /// 公共类
    /// </summary>
    public class DeliversModel
    {
        /// <summary>
        /// 配送ID
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 配送方名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 配送类型
        /// </summary>
        public string deliveryType { get; set; }
    }

}
