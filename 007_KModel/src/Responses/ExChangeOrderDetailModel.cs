using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// detail is a public field, not a property; Newtonsoft.Json still binds it by name.
    /// </summary>
    public class ExChangeOrderDetailDataModel
    {
        /// <summary>
        /// 商品列表
        /// </summary>
        public List<ExChangeOrderDetailInfoModel> detail;

        /// <summary>
        /// 兑换订单总金额
        /// </summary>
        public string sum_amt { get; set; }
    }

    /// <summary>
    /// Exchange order line. factor_qty and qty are separate quantity fields.
    /// </summary>
    public class ExChangeOrderDetailInfoModel
    {
        /// <summary>
        /// 商品类型
        /// </summary>
        public string item_type { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string item_code { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string item_no { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public string price { get; set; }

        /// <summary>
        /// 商品数量
        /// </summary>
        public string factor_qty { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public string qty { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public string amt { get; set; }
    }
}
