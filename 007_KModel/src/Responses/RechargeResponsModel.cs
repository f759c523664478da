using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// vip_recharge_link
    /// </summary>
    public class RechargeResponsModel
    {
        /// <summary>
        /// 列表条数
        /// </summary>
        public string total_count { get; set; }
        /// <summary>
        /// 行数组
        /// </summary>
        public List<RechargeSchemeModel> items { get; set; }
        /// <summary>
        /// 列数组
        /// </summary>
        public List<string> item_titles { get; set; }
        /// <summary>
        /// 是否显示详情
        /// </summary>
        public bool is_show_details { get; set; }
        /// <summary>
        /// 赠送金额合计
        /// </summary>
        public string sum_amt { get; set; }
        /// <summary>
        /// 赠送金额合计说明
        /// </summary>
        public string sum_amt_desc { get; set; }
        /// <summary>
        /// 是否禁止充值
        /// </summary>
        public string is_disable { get; set; }
        /// <summary>
        /// 充值时是否可以抵扣
        /// </summary>
        public string is_deduction_enable { get; set; }
        /// <summary>
        /// 会员数据
        /// </summary>
        public RechargeVipInfoModel vip { get; set; }
        /// <summary>
        /// 是否显示自定义金额
        /// </summary>
        public string is_show_custom { get; set; }
        /// <summary>
        /// 充值金额是否大于0累计
        /// </summary>
        public string recharge_amount_than_zero { get; set; }
        /// <summary>
        /// 赠送余额是否计算到充值余额
        /// </summary>
        public string gift_is_add_recharge_amount { get; set; }
        /// <summary>
        /// Flag for the custom-amount tab, kept as the raw string from the server.
        /// </summary>
        public string is_custom_tab { get; set; }
    }
}
