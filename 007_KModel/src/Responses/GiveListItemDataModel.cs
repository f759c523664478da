using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Paged gift item list with today's sales totals. current_line_id is returned for cart_type
    /// ticket_score_item.
    /// </summary>
    public class GiveListItemDataModel
    {
        /// <summary>
        /// 列表信息
        /// </summary>
        public List<GiveListItemInfo> item_list { get; set; }

        /// <summary>
        /// 今日销售份数
        /// </summary>
        public string total_qty { get; set; }

        /// <summary>
        /// 今日销售总金额
        /// </summary>
        public string total_amt { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        public string title { get; set; }

        /// <summary>
        /// 当前页数
        /// </summary>
        public string current_page { get; set; }

        /// <summary>
        /// 总页数
        /// </summary>
        public string total_page { get; set; }

        /// <summary>
        /// 总条数
        /// </summary>
        public string total_count { get; set; }

        /// <summary>
        /// 返回当前页行号(cart_type=ticket_score_item)
        /// </summary>
        public string current_line_id { get; set; }
    }

    /// <summary>
    /// Gift item. fresh_type 0 promotion, 1 combo promotion, 2 special price, 3 coupon gift.
    /// max_qty is the most that can be bought.
    /// </summary>
    public class GiveListItemInfo
    {
        /// <summary>
        /// 行号
        /// </summary>
        public string line_id { get; set; }

        /// <summary>
        /// 商品主键
        /// </summary>
        public string key { get; set; }

        /// <summary>
        /// 商品ID
        /// </summary>
        public string item_id { get; set; }

        /// <summary>
        /// 页数
        /// </summary>
        public string page { get; set; }

        /// <summary>
        /// 条码
        /// </summary>
        public string code { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string unit { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 原价
        /// </summary>
        public string org_price { get; set; }

        /// <summary>
        /// 现价
        /// </summary>
        public string price { get; set; }

        /// <summary>
        /// 折扣
        /// </summary>
        public string rebate { get; set; }

        /// <summary>
        /// 可购买数量
        /// </summary>
        public string max_qty { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        public string qty { get; set; }

        /// <summary>
        /// 标识，促销0、组合促销1、特价2、优惠券赠送3
        /// </summary>
        public string fresh_type { get; set; }

        /// <summary>
        /// 优惠后金额
        /// </summary>
        public string discount_amt { get; set; }
    }
}
