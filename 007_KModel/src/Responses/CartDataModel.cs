using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Full cart state returned after each cart action. Tatal_amount (receipt amount) and
    /// Total_amount (amount paid) are distinct JSON keys that differ by one letter, so neither may
    /// be renamed.
    /// </summary>
    public class CartDataModel
    {
        /// <summary>
        /// 小票单号
        /// </summary>
        public string order_id { get; set; }

        /// <summary>
        /// 小票金额
        /// </summary>
        public string Tatal_amount { get; set; }

        /// <summary>
        /// 实付金额
        /// </summary>
        public string Total_amount { get; set; }

        /// <summary>
        /// 商品总数量
        /// </summary>
        public string Total_qty { get; set; }

        /// <summary>
        /// AI 助手是否已连接 0-否 1-是
        /// </summary>
        public string AIAstConnected { get; set; }

        /// <summary>
        /// 是否有 AI 智能联想商品 0-否 1-是
        /// </summary>
        public string HasAIAstItem { get; set; }

        /// <summary>
        /// 优惠金额
        /// </summary>
        public string Total_promote_amt { get; set; }

        /// <summary>
        /// 是否显示优惠金额(0-不显示，1-显示)
        /// </summary>
        public string is_show_total_promote_amt { get; set; }

        /// <summary>
        /// 商品总数量
        /// </summary>
        public string Total_qty_mode { get; set; }

        /// <summary>
        /// 交易日期
        /// </summary>
        public string Trade_date { get; set; }

        /// <summary>
        /// 页数
        /// </summary>
        public string Page_count { get; set; }

        /// <summary>
        /// 当前页
        /// </summary>
        public string Page_current { get; set; }

        /// <summary>
        /// 当前页行数
        /// </summary>
        public string Row_current { get; set; }

        /// <summary>
        /// 上一单信息
        /// </summary>
        public PreviousInfo Previous_info { get; set; }

        /// <summary>
        /// 上一单找零
        /// </summary>
        public string Previous_amt { get; set; }

        /// <summary>
        /// 上一单找零类型
        /// </summary>
        public string Previous_amt_mode { get; set; }

        /// <summary>
        /// 挂单数
        /// </summary>
        public string Hang_Count { get; set; }

        /// <summary>
        /// 商品项总数
        /// </summary>
        public string Itemlist { get; set; }

        /// <summary>
        /// 购物车列表
        /// </summary>
        public List<OrderCartListModel> List { get; set; }

        /// <summary>
        /// 热销商品
        /// </summary>
        public List<HotMenuPreview> Hot_Menu_List { get; set; }

        /// <summary>
        ///销量排行菜单设置
        /// </summary>
        public string sale_way { get; set; }

        /// <summary>
        /// 购物车类型
        /// </summary>
        public string cart_type { get; set; }

        /// <summary>
        /// 菜单标题
        /// </summary>
        public string title { get; set; }

        /// <summary>
        /// 子标题
        /// </summary>
        public string sub_title { get; set; }

        /// <summary>
        /// 会员信息
        /// </summary>
        public QueryVipMDetailModel vip { get; set; }

        /// <summary>
        /// 订单支付状态(pending-待支付，wait-支付中，complete-支付成功，fail-支付失败，unknown-未知)
        /// </summary>
        public string OrderState { get; set; }

        /// <summary>
        /// 预设商品是否刷新 0-常规刷新 1-预设商品刷新
        /// </summary>
        public string Is_Preset_Item_Refresh { get; set; }

        /// <summary>
        /// 是否存在预设商品 0-不存在预设商品 1-存在预设商品
        /// </summary>
        public string Has_Preset_Item { get; set; }

        /// <summary>
        /// 小票总重量
        /// </summary>
        public string Total_Weight { get; set; }

        /// <summary>
        /// 副屏数据
        /// </summary>
        public DaulScreenModel dual_screen { get; set; }

        /// <summary>
        /// 总行数
        /// </summary>
        public string item_rows { get; set; }

        /// <summary>
        /// 挂单允许退出录单
        /// </summary>
        public string hang_can_exit_pos { get; set; }

        /// <summary>
        /// 挂单退出录单提示
        /// </summary>
        public string hang_pos_msg { get; set; }

        /// <summary>
        /// 是否必须选择营业员才能下单
        /// </summary>
        public string pos_must_input_saleman { get; set; }

        /// <summary>
        /// 退货库存异常提示信息
        /// </summary>
        public string item_stock_message { get; set; }
    }

    /// <summary>
    /// Summary of the previous receipt. sale_way 1 means quantity and 2 means amount.
    /// </summary>
    public class PreviousInfo
    {
        /// <summary>
        /// 斤数
        /// </summary>
        public string total_qty { get; set; }

        /// <summary>
        /// 金额
        /// </summary>
        public string sum_amt { get; set; }

        /// <summary>
        /// 总金额
        /// </summary>
        public string total_amt { get; set; }

        /// <summary>
        /// 找零
        /// </summary>
        public string dibs_amt { get; set; }

        /// <summary>
        /// 找零类型
        /// </summary>
        public string dibs_currency { get; set; }

        /// <summary>
        /// 模式(1-数量，2-金额)
        /// </summary>
        public string sale_way { get; set; }
    }
}
