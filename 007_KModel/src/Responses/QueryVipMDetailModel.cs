using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// Full member detail used at checkout. Amounts, counts and flags arrive as strings and need
    /// parsing; the three coupon lists are separate collections and any of them may be null when
    /// the server omits it.
    /// </summary>
    public class QueryVipMDetailModel
    {
        /// <summary>
        /// 余额
        /// </summary>
        public string balance { get; set; }
        /// <summary>
        /// 门店储值余额
        /// </summary>
        public string store_balance { get; set; }
        /// <summary>
        /// 是否购物卡
        /// </summary>
        public string is_shopping_card { get; set; }
        /// <summary>
        /// 输入形式
        /// </summary>
        public string input_str { get; set; }
        /// <summary>
        /// 会员描述
        /// </summary>
        public string vip_desc { get; set; }
        /// <summary>
        /// 会员卡号
        /// </summary>
        public string vip_no { get; set; }
        /// <summary>
        /// 会员类型:1.员工 2.经销商 3.普通 4.体验
        /// </summary>
        public string category_no { get; set; }
        /// <summary>
        /// 会员类名
        /// </summary>
        public string category_name { get; set; }
        /// <summary>
        /// 手机号
        /// </summary>
        public string telephone { get; set; }
        /// <summary>
        /// 昵称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 真实姓名
        /// </summary>
        public string real_name { get; set; }
        /// <summary>
        /// 生日
        /// </summary>
        public string birthday { get; set; }
        /// <summary>
        /// 性别: 1.男 2.女
        /// </summary>
        public string sex { get; set; }
        /// <summary>
        /// 身份证号    
        /// </summary>
        public string id_card { get; set; }    
        /// <summary>
        /// 真实身份证号
        /// </summary>
        public string real_id_card { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string memo { get; set; }
        /// <summary>
        /// 剩余赊销额度
        /// </summary>
        public string available_credit_limit { get; set; }
        /// <summary>
        /// 会员卡号(实体卡号)
        /// </summary>
        public string card_number { get; set; }
        /// <summary>
        /// 积分
        /// </summary>
        public string integral { get; set; }
        /// <summary>
        /// 积分抵扣规则(格式：积分^折算金额^抵扣次数|积分^折算金额^抵扣次数)
        /// </summary>
        public string integral_rule { get; set; }
        /// <summary>
        /// 总账户余额
        /// </summary>
        public string account_balance { get; set; }
        /// <summary>
        /// 充值余额
        /// </summary>
        public string recharge_balance { get; set; }
        /// <summary>
        /// 赠送余额
        /// </summary>
        public string gift_balance { get; set; }
        /// <summary>
        /// 累计换购
        /// </summary>
        public string e_change { get; set; }
        /// <summary>
        /// 累计消费
        /// </summary>
        public string total_consume { get; set; }
        /// <summary>
        /// 累计积分
        /// </summary>
        public string total_integral { get; set; }
        /// <summary>
        /// 未兑优惠
        /// </summary>
        public string preferential { get; set; }
        /// <summary>
        /// 账户有效期
        /// </summary>
        public string expiration_time { get; set; }
        /// <summary>
        /// 积分抵扣规则(格式：1个积分可抵扣1元)
        /// </summary>
        public string integral_deduction_rule { get; set; }
        /// <summary>
        /// 优惠券数量
        /// </summary>
        public string coupon_num { get; set; }
        /// <summary>
        /// 可以使用的优惠券
        /// </summary>
        public List<CouponModel> sell_coupons { get; set; }
        /// <summary>
        /// 优惠券列表：不包含“不可用”的劵
        /// </summary>
        public List<CouponModel> coupons { get; set; }
        /// <summary>
        /// 不可用券列表
        /// </summary>
        public List<CouponModel> unavailable_coupons { get; set; }
        /// <summary>
        /// 是否快捷支付 1:是，0:否
        /// </summary>
        public string is_quick_pay { get; set; }
        /// <summary>
        /// 快捷支付密码
        /// </summary>
        public string vip_pay_pwd { get; set; }
        /// <summary>
        /// 会员资料支付方式 1:输入密码支 2:扫会员卡
        /// </summary>
        public string vip_pay_mode { get; set; }
        /// <summary>
        /// 查询美团优惠券返回的error信息
        /// </summary>
        public string coupons_error_msg { get; set; }
        /// <summary>
        /// Plus与普通会员的标识方法 0：普通会员；1：Plus会员
        /// </summary>
        public string plus_type { get; set; }
        /// <summary>
        /// Plus会员徽标
        /// </summary>
        public string plus_name { get; set; }
        /// <summary>
        /// 替代，Plus会员可使用权益说明（例如：包邮）
        /// </summary>
        public string plus_preferential { get; set; }
        /// <summary>
        /// 卡券权益/会员等级权益
        /// </summary>
        public List<VipShowModel> show { get; set; }
        /// <summary>
        /// 查询HQ会员 1:会员可用 2:长期会员可用 (为空不查询）
        /// </summary>
        public string query_hq_vip_flag { get; set; }
        /// <summary>
        /// 查询HQ会员提示
        /// </summary>
        public string query_hq_vip_msg { get; set; }
        /// <summary>
        /// 会员是否有储值密码标识 1是 0否， 优化用户体验。
        /// </summary>
        public string is_has_pwd { get; set; }
        /// <summary>
        /// 会员积分表ID 传到后台 方便促销计算使用
        /// </summary>
        public string user_id { get; set; }
        /// <summary>
        /// 消费次数/月次数限制
        /// </summary>
        public string month_consume_count { get; set; }
        /// <summary>
        /// 消费次数/月 配置
        /// </summary>
        public string month_consume_times { get; set; }
        /// <summary>
        /// 消费额度/日 配置
        /// </summary>
        public string day_consume_quota { get; set; }
        /// <summary>
        /// 当日消费额度
        /// </summary>
        public string day_consume_amt { get; set; }
        /// <summary>
        /// 电子储值余额
        /// </summary>
        public string e_balance { get; set; }
        /// <summary>
        /// 会员状态
        /// </summary>
        public string status_desc { get; set; }
        /// <summary>
        /// 具体用法和前端显示文言见会员卡二维码支付文档
        /// </summary>
        public string member_code_pay { get; set; }
        /// <summary>
        /// 编辑权限的入口； 允许修改返回非空
        /// </summary>
        public string show_modify { get; set; }
        /// <summary>
        /// 是否允许充值，1可以充值，0不能充值；（此功能返回空，平台也能正确处理，但为了兼容性建议此字段有值返回）
        /// </summary>
        public string is_recharge { get; set; }
        /// <summary>
        /// 如果充值返回的描述，可能为判断VIP类型返回1或0
        /// </summary>
        public string recharge_message { get; set; }
    }
}
