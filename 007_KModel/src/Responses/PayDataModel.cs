using Newtonsoft.Json;
using System.Collections.Generic;

namespace K.Model.Responses
{
    /// <summary>
    /// 支付返回值
    /// </summary>
    public class PayDataModel
    {
        /// <summary>
        /// 快捷收款菜单返回值
        /// </summary>
        public string vip_fast_operate { get; set; }
        /// <summary>
        /// 现金模式
        /// </summary>
        public string cash_mode { get; set; }
        /// <summary>
        /// 是否提示支付提示信息
        /// </summary>
        public string pay_warn_message { get; set; }
        /// <summary>
        /// Completion flag kept as a raw string.
        /// </summary>
        public string Finished { get; set; }
        /// <summary>
        /// 待付金额
        /// </summary>
        public string Wait_amt { get; set; }
        /// <summary>
        /// 优惠金额
        /// </summary>
        public string prom_amt { get; set; }
        /// <summary>
        /// 实付金额
        /// </summary>
        public string paid_amt { get; set; }
        /// <summary>
        /// 本单抹零金额 
        /// </summary>
        public string Dibs_amt { get; set; }
        /// <summary>
        /// 货币代码
        /// </summary>
        public string currency_code { get; set; }
        /// <summary>
        /// 找零
        /// </summary>
        public string change_amt { get; set; }
        /// <summary>
        /// 累积金额
        /// </summary>
        public string curr_amt { get; set; }
        /// <summary>
        /// 商品总数量
        /// </summary>
        public string Total_qty { get; set; }
        /// <summary>
        /// 订单号
        /// </summary>
        public string Order_id { get; set; }
        /// <summary>
        /// 安全防护项
        /// </summary>
        public List<string> items { get; set; }
        /// <summary>
        /// 运营商支付类型（1 无任何支付方式| 2 储值卡支付| 3 余额支付| 4 两者兼有）
        /// </summary>
        public string online_show_pay { get; set; }
        /// <summary>
        /// 运营商支付辅助输入类型：（1：不需要 2：会员 3 赠送卡）
        /// </summary>
        public string online_pay_assist { get; set; }
        /// <summary>
        /// 运营商默认填入支付金额
        /// </summary>
        public string online_pay_amount { get; set; }
        /// <summary>
        /// List and Item bind case-insensitively to the server's list and item keys through
        /// Json.NET's default matching.
        /// </summary>
        public List<PayListModel> List { get; set; }
        /// <summary>
        /// Uses the same cart row type as InputDataModel.Item.
        /// </summary>
        public List<OrderCartListModel> Item { get; set; }
        /// <summary>
        /// 支付方式
        /// </summary>
        public List<PayWayModel> pay_ways { get; set; }
        /// <summary>
        /// 支付方式提示
        /// </summary>
        public PayStatusModel pay_status { get; set; }
        /// <summary>
        /// 支付金额数组
        /// </summary>
        public List<string> amount_list { get; set; }
        /// <summary>
        /// 可用余额数组
        /// </summary>
        public List<string> balance_list { get; set; }
        /// <summary>
        /// 数据位置索引
        /// </summary>
        public string index { get; set; }
        /// <summary>
        /// 支付兑换数据
        /// </summary>
        public List<ExchangeModel> exchange_items { get; set; }
        /// <summary>
        /// 公司名称
        /// </summary>
        public string company_name { get; set; }
        /// <summary>
        /// 机构编号
        /// </summary>
        public string brh_no { get; set; }
        /// <summary>
        /// 机构名称
        /// </summary>
        public string brh_name { get; set; }
        /// <summary>
        /// 机具号
        /// </summary>
        public string mac_no { get; set; }
        /// <summary>
        /// 操作员编号
        /// </summary>
        public string oper_no { get; set; }
        /// <summary>
        /// 操作员姓名
        /// </summary>
        public string oper_name { get; set; }
        /// <summary>
        /// 销售时间
        /// </summary>
        public string sale_time { get; set; }

        /// <summary>
        /// (0-失败 1-成功） 
        /// </summary>
        public string pay_remote_order { get; set; }
        /// <summary>
        /// 是否开启钱箱 1 开启 0 不开启
        /// </summary>
        public string open_cash_box { get; set; }
        /// <summary>
        /// 0 为退款，1为支付
        /// </summary>
        public string voice_broadcast { get; set; }
        /// <summary>
        /// 播报类型 1代表联机之前的pos，2代表联机之后的pos
        /// </summary>
        public string voice_type { get; set; }
        /// <summary>
        /// 会员编号
        /// </summary>
        public string vip_no { get; set; }
        /// <summary>
        /// 支付后积分
        /// </summary>
        public string sum_point { get; set; }
        /// <summary>
        /// 当前积分
        /// </summary>
        public string current_integral { get; set; }
        /// <summary>
        /// 累积消费金额
        /// </summary>
        public string amount { get; set; }
        /// <summary>
        /// 账户余额
        /// </summary>
        public string balance { get; set; }
        /// <summary>
        /// 本单储值余额
        /// </summary>
        public string pre_balance { get; set; }
        /// <summary>
        /// 本单应退余额
        /// </summary>
        public string curr_change { get; set; }
        /// <summary>
        /// 账户余额
        /// </summary>
        public string change_balance { get; set; }

        /// <summary>
        /// 1 为开启打印小票
        /// </summary>
        public BillSettingModel Bill_setting { get; set; }
        /// <summary>
        /// 是包装状态 1 开启
        /// </summary>
        public string is_wrap { get; set; }
        /// <summary>
        /// 赠送金额
        /// </summary>
        public string gift_amt { get; set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string title { get; set; }
        /// <summary>
        /// The member snapshot after payment.
        /// </summary>
        public PayRechargeVipModel vip { get; set; }
        /// <summary>
        /// 支付类型：1 直接完成 2 op端继续输入
        /// </summary>
        public string pay_type { get; set; }
        /// <summary>
        /// 1直接收款 2消费兑换券 4扫码消费兑换券
        /// </summary>
        public string scene { get; set; }
        /// <summary>
        /// 消费换券弹出给出的提示语
        /// </summary>
        public string pay_fail_message { get; set; }
        /// <summary>
        /// 消费换券弹出给出的提示语快捷键
        /// </summary>
        public string pay_fail_quick_key { get; set; }
        /// <summary>
        /// 消费换券弹出给出的提示语状态1 confirm 0 alert
        /// </summary>
        public string back_mode { get; set; }
        /// <summary>
        /// These print payloads are kept as object so that any JSON shape deserializes; callers
        /// must cast or re-serialize them.
        /// </summary>
        public object prints { get; set; }
        public DaulScreenModel dual_screen { get; set; }
        /// <summary>
        /// 是否打印小票 1 开启 0 关闭
        /// </summary>
        public string is_print_stick { get; set; }
        /// <summary>
        /// 0 没开启内部打印 1开启ERP本机打印小票
        /// </summary>
        public string print_stick_txt_data { get; set; }
        /// <summary>
        /// 1开启ERP的纯列打印，0关闭ERP的纯列打印
        /// </summary>
        public string print_stick_column_data { get; set; }

        /// <summary>
        /// These dialog fields are PascalCase but still match lower-case keys, because Json.NET
        /// matches names case-insensitively.
        /// </summary>
        public string Message { get; set; }
        public string Ok { get; set; }
        public string Cancel_Text { get; set; }
        public string Default { get; set; }

        /// <summary>
        /// 待付金额名称 
        /// </summary>
        public string pay_title { get; set; }
        /// <summary>
        /// 累积名称 
        /// </summary>
        public string curr_amt_notify { get; set; }
        /// <summary>
        /// Kitchen print jobs, one per entry.
        /// </summary>
        public List<CookPrint> cook_print { get; set; }
        /// <summary>
        /// 找零
        /// </summary>
        public string change_amount { get; set; }
        /// <summary>
        /// 语音操作名字
        /// </summary>
        public string voice_pay_name { get; set; }
        /// <summary>
        /// 语音操作金额
        /// </summary>
        public string voice_pay_amt { get; set; }
        /// <summary>
        /// （1-是，其他-否）
        /// </summary>
        public string member_code_pay { get; set; }

        /// <summary>
        /// 支付失败后的操作（如果不传则会中断操作）
        /// </summary>
        public string pay_fail_operate { get; set; }

        /// <summary>
        /// 云闪付订单数据
        /// </summary>
        public object union_pay_print { get; set; }
        /// <summary>
        /// Untyped, like prints and union_pay_print.
        /// </summary>
        public object business_print { get; set; }
        public HeaderFooterInfo header_footer_info { get; set; }
        /// <summary>
        /// 必须设置会员密码： 1必须设置验证
        /// </summary>
        public string vip_must_set_password { get; set; }
        /// <summary>
        /// 取消会员使用操作弹窗显示内容
        /// </summary>
        public string cancel_vip_spec_msg { get; set; }

        /// <summary>
        /// There is no JSON key for this shown; it is a client-side flag that defaults to false.
        /// </summary>
        public bool IsConfirmed { get; set; }
        /// <summary>
        /// The explicit name is needed because VipClsNo would not otherwise match vip_cls_no.
        /// </summary>
        [JsonProperty("vip_cls_no")]
        public string VipClsNo { get; set; }
        /// <summary>
        /// The default currency and the alternatives offered for giving change.
        /// </summary>
        public string default_currency_no { get; set; }
        public List<CurrencyInfo> change_list { get; set; }
        /// <summary>
        /// 订单优惠信息集合，用于单据显示详情
        /// </summary>
        public List<OrderDiscountInfo> order_discounts { get; set; }
    }
}
