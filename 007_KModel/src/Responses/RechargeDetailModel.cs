using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// /v4/user/recharge_info_link
    /// </summary>
    public class RechargeDetailModel
    {
        /// <summary>
        /// Reply code as text; this wrapper does not use the generic Response class, so success has
        /// to be checked on this string.
        /// </summary>
        public string code { get; set; }
        public string message { get; set; }
        /// <summary>
        /// One entry per top-up plan; the list is null when the reply carries no data.
        /// </summary>
        public List<PlanDataModel> data { get; set; }
    }
    /// <summary>
    /// A single top-up plan with its base amounts and the optional first-time, birthday and coupon
    /// rewards, each of which may be null.
    /// </summary>
    public class PlanDataModel
    {
        /// <summary>
        /// 方案id
        /// </summary>
        public string plan_id { get; set; }
        /// <summary>
        /// 方案名称
        /// </summary>
        public string plan_name { get; set; }
        /// <summary>
        /// d当次充值金额
        /// </summary>
        public string amount { get; set; }
        /// <summary>
        /// 当次赠送金额
        /// </summary>
        public string give_amount { get; set; }
        /// <summary>
        /// 当次充值赠送积分
        /// </summary>
        public string give_integral { get; set; }
        /// <summary>
        /// 充值赠送成长值
        /// </summary>
        public string give_grow { get; set; }
        /// <summary>
        /// 首次充值赠送信息
        /// </summary>
        public GiveData first_give { get; set; }
        /// <summary>
        /// 生日赠送
        /// </summary>
        public GiveData date_give { get; set; }
        /// <summary>
        /// 充值赠送优惠券
        /// </summary>
        public CouponsData coupons_give { get; set; }
    }
    /// <summary>
    /// Extra reward attached to a plan. type is an int, so a missing value deserializes to 0 rather
    /// than null.
    /// </summary>
    public class GiveData
    {
        public int type { get; set; }
        public string amount { get; set; }
        public string give_amount { get; set; }
        public string dates { get; set; }
        /// <summary>
        /// Coupons granted with this reward; null when none are sent.
        /// </summary>
        public CouponsData coupons { get; set; }
    }
    /// <summary>
    /// Coupon bundle. count is sent alongside items and is not derived from them, so the two can
    /// differ.
    /// </summary>
    public class CouponsData
    {
        public int count { get; set; }
        public List<CouponsDetail> items { get; set; }
    }
    public class CouponsDetail
    {
        /// <summary>
        /// 货币符号
        /// </summary>
        public string currencysymbol { get; set; }
        /// <summary>
        /// 优惠券类型
        /// </summary>
        public string type { get; set; }
        /// <summary>
        /// 优惠券名称
        /// </summary>
        public string type_name { get; set; }
        /// <summary>
        /// 优惠券ID
        /// </summary>
        public string id { get; set; }
        /// <summary>
        /// 优惠券金额  如果折扣券  则有折扣
        /// </summary>
        public string amount { get; set; }
        /// <summary>
        ///可用门店编码 多个以英文逗号隔开  
        /// </summary>
        public string apply_stores { get; set; }
        /// <summary>
        /// 可用门店描述
        /// </summary>
        public string apply_stores_desc { get; set; }
        /// <summary>
        /// 优惠券LOGO
        /// </summary>
        public string logo { get; set; }
        /// <summary>
        /// 优惠券URL
        /// </summary>
        public string product_url { get; set; }
        /// <summary>
        /// 编号 
        /// </summary>
        public string rate { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string title { get; set; }
        /// <summary>
        /// 消费满xx元可用
        /// </summary>
        public string sub_title { get; set; }
        /// <summary>
        /// 小于x元可用
        /// </summary>
        public double less_customer { get; set; }
        /// <summary>
        /// 小于x元可用
        /// </summary>
        public string less_customer_desc { get; set; }
        /// <summary>
        /// 有效期
        /// </summary>
        public string valid_time_desc { get; set; }
        /// <summary>
        /// 券数量
        /// </summary>
        public int num { get; set; }
        /// <summary>
        /// 使用规则类型1固定时长2固定时间
        /// </summary>
        public int useable_type { get; set; }
        /// <summary>
        /// 开始使用时间
        /// </summary>
        public string useable_begin_time { get; set; }
        /// <summary>
        /// 使用结束时间
        /// </summary>
        public string useable_end_time { get; set; }
        /// <summary>
        /// 固定起始时间
        /// </summary>
        public string fixed_begin_time { get; set; }
        /// <summary>
        /// 固定时长   单位 天
        /// </summary>
        public int fixed_term { get; set; }
    }
}
