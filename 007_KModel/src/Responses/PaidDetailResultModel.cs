using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// vip/v1/plan/details 请求返回值
    /// </summary>
    public class PaidDetailResultModel
    {
        /// <summary>
        /// 订阅方案ID
        /// </summary>
        public string plan_id { get; set; }
        /// <summary>
        /// 订阅方案名称
        /// </summary>
        public string plan_name { get; set; }
        /// <summary>
        /// 总支付金额
        /// </summary>
        public string amount { get; set; }
        /// <summary>
        /// 总赠送储值
        /// </summary>
        public string give_amount { get; set; }
        /// <summary>
        /// 总赠送积分
        /// </summary>
        public string give_integral { get; set; }
        /// <summary>
        /// 总赠送成长值
        /// </summary>
        public string give_grow { get; set; }
        /// <summary>
        /// 首次赠送详情
        /// </summary>
        public string first_give { get; set; }
        /// <summary>
        /// 定期赠送详情
        /// </summary>
        public string date_give { get; set; }
        /// <summary>
        /// 优惠券赠送详情
        /// </summary>
        public string coupons_give { get; set; }
        /// <summary>
        /// 包含订阅方案包含明细
        /// </summary>
        public string plan { get; set; }

        /// <summary>
        /// The nested rule object; it is null if the server omits it.
        /// </summary>
        public PaidRule rule { get; set; }
    }

    /// <summary>
    /// rule
    /// </summary>
    public class PaidRule
    {
        /// <summary>
        /// 订阅方案名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 订阅方案原价
        /// </summary>
        public string org_price { get; set; }
        /// <summary>
        /// 订阅方案价格
        /// </summary>
        public string price { get; set; }
        /// <summary>
        /// 币种，目前固定2001
        /// </summary>
        public string memo { get; set; }
        /// <summary>
        /// 支付权益列表
        /// </summary>
        public List<string> pay_benefits { get; set; }
        /// <summary>
        /// 赠礼列表
        /// </summary>
        public List<string> gifts { get; set; }
        /// <summary>
        /// 其他权益列表
        /// </summary>
        public List<string> other_benefits { get; set; }
        /// <summary>
        /// 总金额描述	
        /// </summary>
        public string sum_amt_desc { get; set; }
        /// <summary>
        /// 订阅方案类型（1-日卡 2-月卡 3-季卡 4-年卡）
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 日均价
        /// </summary>
        public string price_per_day { get; set; }
        /// <summary>
        /// 天数
        /// </summary>
        public string duration { get; set; }
        /// <summary>
        /// 订阅方案是否可用（0-可用 1-不可用）
        /// </summary>
        public string is_disable { get; set; }
    }
}
