using System.Collections.Generic;
using Newtonsoft.Json;

namespace K.Model.Responses
{
    /// <summary>
    /// Coupon check result. It mixes plain snake_case names with PascalCase names mapped by
    /// JsonProperty, so dialog fields arrive under lowercase keys. coupon_mold 0 means voucher, 1
    /// means discount.
    /// </summary>
    public class GiftCheckModel
    {
        /// <summary>
        /// 返回优惠券金额
        /// </summary>
        public string amount { get; set; }

        /// <summary>
        /// 优惠券编码
        /// </summary>
        public string no { get; set; }

        /// <summary>
        /// 优惠券类型
        /// </summary>
        public string coupon_type { get; set; }

        /// <summary>
        /// 优惠券类型名称
        /// </summary>
        public string coupon_name { get; set; }

        /// <summary>
        /// 商品名称
        /// </summary>
        public string item_name { get; set; }

        /// <summary>
        /// 商品编码
        /// </summary>
        public string item_code { get; set; }

        /// <summary>
        /// 兑换截至时间
        /// </summary>
        public string exchange_enddate { get; set; }

        /// <summary>
        /// 参考零售价
        /// </summary>
        public string reference_retail_price { get; set; }

        /// <summary>
        /// 商品单位
        /// </summary>
        public string item_unit { get; set; }

        /// <summary>
        /// 平台券码
        /// </summary>
        public string pay_no { get; set; }

        /// <summary>
        /// 优惠券类型，0-代金券，1-折扣券
        /// </summary>
        public string coupon_mold { get; set; }

        /// <summary>
        /// 折扣金额
        /// </summary>
        public string coupon_deduction_money { get; set; }

        /// <summary>
        /// 券编码
        /// </summary>
        public string coupon_no { get; set; }

        /// <summary>
        /// 支付金额
        /// </summary>
        public string dibs_amt { get; set; }

        /// <summary>
        /// 应付金额
        /// </summary>
        public string pay_amt { get; set; }

        /// <summary>
        /// 是否显示应付金额
        /// </summary>
        public string is_show_pay_amt { get; set; }

        /// <summary>
        /// 会员联机状态
        /// </summary>
        public string vip_online_status { get; set; }

        /// <summary>
        /// 禁用原因
        /// </summary>
        public string disable_reason { get; set; }

        /// <summary>
        /// 有效日期
        /// </summary>
        public string expire_date { get; set; }

        /// <summary>
        /// 是否禁用优惠券
        /// </summary>
        public string is_disable { get; set; }

        /// <summary>
        /// 返回优惠券名称
        /// </summary>
        public string name { get; set; }

        /// <summary>
        /// 返回优惠券份数
        /// </summary>
        public string qty { get; set; }

        /// <summary>
        /// 是否单品促销赠送优惠券
        /// </summary>
        public string is_promote_gift_coupon { get; set; }

        /// <summary>
        /// 取消按钮文本
        /// </summary>
        [JsonProperty("cancel_text")]
        public string CancelText { get; set; }

        /// <summary>
        /// 默认处理，cancel-取消
        /// </summary>
        [JsonProperty("default")]
        public string Default { get; set; }

        /// <summary>
        /// 消息
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }

        /// <summary>
        /// 确认按钮文本
        /// </summary>
        [JsonProperty("ok")]
        public string Ok { get; set; }

        /// <summary>
        /// 标题
        /// </summary>
        [JsonProperty("title")]
        public string Title { get; set; }

        /// <summary>
        /// 会员类别编号
        /// </summary>
        [JsonProperty("vip_cls_no")]
        public string VipClsNo { get; set; }

        /// <summary>
        /// 会员号
        /// </summary>
        [JsonProperty("vip_no")]
        public string VipNo { get; set; }

        /// <summary>
        /// Payment currencies suggested for the coupon; it has no doc comment.
        /// </summary>
        public List<CurrencyModel> pay_list { get; set; }
    }

    /// <summary>
    /// Currency option. pay_rate converts the amount; if the rate were 2, a dibs_amount of 10 would
    /// mean 20 in that currency. Confirm the direction against the server.
    /// </summary>
    public class CurrencyModel
    {
        /// <summary>
        /// 支付币种编码
        /// </summary>
        public string currency_no { get; set; }

        /// <summary>
        /// 支付币种输入编码
        /// </summary>
        public string currency_code { get; set; }

        /// <summary>
        /// 支付币种中文名称
        /// </summary>
        public string currency_name { get; set; }

        /// <summary>
        /// 推荐支付金额
        /// </summary>
        public string dibs_amount { get; set; }

        /// <summary>
        /// 支付金额转换率
        /// </summary>
        public string pay_rate { get; set; }
    }
}
