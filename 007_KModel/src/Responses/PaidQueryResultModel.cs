using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 会员营销服务 - 会员订阅 - 开通数据
    /// </summary>
    public class PaidQueryResultModel
    {
        /// <summary>
        /// 数据总数
        /// </summary>
        public string total_count { get; set; }
        /// <summary>
        /// 套餐列表
        /// </summary>
        public List<PlusInfo> plus_items { get; set; }
        /// <summary>
        /// vip信息
        /// </summary>
        public PaidVipInfoModel vip { get; set; }
        /// <summary>
        /// 总金额
        /// </summary>
        public string sum_amt { get; set; }
        /// <summary>
        /// 总金额描述
        /// </summary>
        public string sum_amt_desc { get; set; }
    }

    /// <summary>
    /// 会员信息
    /// </summary>
    public class PaidVipInfoModel: RechargeVipInfoModel
    {
        /// <summary>
        /// plus优惠描述
        /// </summary>
        public string plus_preferential { get; set; }
        /// <summary>
        /// plus到期时间
        /// </summary>
        public string plus_expired_time { get; set; }
        /// <summary>
        /// 会员plus到期
        /// </summary>
        public string plus_expired_time_desc { get; set; }
        /// <summary>
        /// 是否为plus，1是0否，默认是0
        /// </summary>
        public string is_plus { get; set; }
    }

    /// <summary>
    /// 默认选定套餐列表
    /// </summary>
    public class PlusInfo
    {
        /// <summary>
        /// 行号（用于前端选择判定）
        /// </summary>
        public string row { get; set; }
        /// <summary>
        /// 订阅方案名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 订阅方案ID
        /// </summary>
        public string plan_id { get; set; }
        /// <summary>
        /// 订阅方案名称(和name字段保持一致)
        /// </summary>
        public string plan_name { get; set; }
        /// <summary>
        /// 订阅方案价格
        /// </summary>
        public string price { get; set; }
        /// <summary>
        /// 订阅方案原价
        /// </summary>
        public string org_price { get; set; }
        /// <summary>
        /// 权益列表
        /// </summary>
        public List<string> benefits { get; set; }
        /// <summary>
        /// 赠礼列表
        /// </summary>
        public List<string> gifts { get; set; }
        /// <summary>
        /// 是否为当前选中（0：否 1：是）
        /// </summary>
        public string is_select { get; set; }
        /// <summary>
        /// 总金额描述
        /// </summary>
        public string sum_amt_desc { get; set; }
        /// <summary>
        /// 订阅方案是否可用（0-可用 1-不可用）
        /// </summary>
        public string is_disable { get; set; }
    }
}
