using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// One page of cart lines with totals. The keys are lowercase, unlike CartDataModel.
    /// </summary>
    public class CartInfoDataModel
    {
        /// <summary>
        /// 小票商品列表
        /// </summary>
        public List<OrderCartListModel> list { get; set; }

        /// <summary>
        /// 页数
        /// </summary>
        public string page_count { get; set; }

        /// <summary>
        /// 当前页
        /// </summary>
        public string page_current { get; set; }

        /// <summary>
        /// 当前行
        /// </summary>
        public string row_current { get; set; }

        /// <summary>
        /// 猜你喜欢标题
        /// </summary>
        public string sub_title { get; set; }

        /// <summary>
        /// 小票总金额
        /// </summary>
        public string total_amount { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public string total_promote_amt { get; set; }

        /// <summary>
        /// 商品总数
        /// </summary>
        public string total_qty { get; set; }

        /// <summary>
        /// 商品总数
        /// </summary>
        public string total_qty_mode { get; set; }
    }
}
