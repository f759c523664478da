using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 大商户门店
    /// </summary>
    public class StoreItemModel
    {
        /// <summary>
        /// Store entries, each a code and a name.
        /// </summary>
        public List<StoreItemChilders> list { get; set; }
    }

    /// <summary>
    /// 付款对应商品
    /// </summary>
    public class PayStoreItemModel
    {
        /// <summary>
        /// 商品类
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 是否退货
        /// </summary>
        public string is_refund { get; set; }
        /// <summary>
        /// 模式
        /// </summary>
        public string select_mode { get; set; }
        /// <summary>
        /// 价格
        /// </summary>
        public string price { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        public string qty { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public string amt { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string mark { get; set; }
    }

    /// <summary>
    /// 付款发送门店
    /// </summary>
    public class StoreItemChilders
    {
        /// <summary>
        /// Store code sent with a payment.
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// Store name shown for selection.
        /// </summary>
        public string name { get; set; }
    }

}
