namespace K.Model.Responses
{
    /// <summary>
    /// Member row returned by the member lookup. Every field is a string as the server sent it, so
    /// numeric values such as balances and flags must be parsed before use, and an absent field
    /// deserializes to null.
    /// </summary>
    public class QueryVipMListModel
    {
        /// <summary>
        /// 明细行
        /// </summary>
        public string line_id { get; set; }
        /// <summary>
        /// 卡号（自动生成或第三方）
        /// </summary>
        public string vip_no { get; set; }
        /// <summary>
        /// 会员类型:1.员工 2.经销商 3.普通 4.体验
        /// </summary>
        public string category_no { get; set; }
        /// <summary>
        /// 剩余赊账额度
        /// </summary>
        public string available_credit_limit { get; set; }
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
        /// 真实名字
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
        /// 会员卡号(实体卡号)
        /// </summary>
        public string card_number { get; set; }
        /// <summary>
        /// 余额
        /// </summary>
        public string balance { get; set; }
        /// <summary>
        /// 电子储值余额
        /// </summary>
        public string e_balance { get; set; }
        /// <summary>
        /// 未兑优惠
        /// </summary>
        public string preferential { get; set; }
        /// <summary>
        /// 可用积分
        /// </summary>
        public string integral { get; set; }
        /// <summary>
        /// 是否为购物卡
        /// </summary>
        public string is_shopping_card { get; set; }
        /// <summary>
        /// 总账户余额(充值余额+赠送余额+电汇人民币余额+支付宝余额+微信余额)
        /// </summary>
        public string account_balance { get; set; }
        /// <summary>
        /// 优惠券数量
        /// </summary>
        public string coupon_num { get; set; }
        /// <summary>
        /// 赠送余额
        /// </summary>
        public string gift_amount { get; set; }
        /// <summary>
        /// 会员积分表Id
        /// </summary>
        public string user_id { get; set; }
        /// <summary>
        /// 充值余额
        /// </summary>
        public string recharge_balance { get; set; }
        /// <summary>
        /// 会员储值账户名称
        /// </summary>
        public string vip_name { get; set; }
        /// <summary>
        /// IC卡是否发卡
        /// </summary>
        public string is_iccard { get; set; }
        /// <summary>
        /// 是否有可兑优惠、欠补数量、优惠券即将到期等，有为1，没有为空
        /// </summary>
        public string preferential_ext { get; set; }
        /// <summary>
        /// 会员状态
        /// </summary>
        public string status_desc { get; set; }
        /// <summary>
        /// 随机码，IC卡写返回消息3接口中入参
        /// 换卡改资料界面使用此随机码查询新换卡会员资料调接口中入参
        /// </summary>
        public string show_modify { get; set; }
        /// <summary>
        /// V封卡，换卡成功之后会给旧卡重新发卡成封卡，从而封掉旧卡
        /// 本次查询到的卡号未能匹配到对应的会员时
        /// 此字段返回非空数据，前端需要调用验证该会员V封卡解除的V封卡/换卡解封接口并传入POS名称等参数
        /// ps:旧卡换新卡或者换形态等情况
        /// 旧卡号可以在详情接口的[real_id_card]字段找到
        /// 13未匹配到时的报错也由此字段描述返回
        /// </summary>
        public string swipe_manual_validate_message { get; set; }
        /// <summary>
        /// 会员刷卡退货时使用vip_no卡号查询到的档案状态为封卡时返回的错误信息
        /// 存在此字段非空数据时，前端需要调用会员编辑界面>解封卡的接口
        /// 会员收银流程：刷卡进入会员收银时检查该信息然后提示解除封卡
        /// </summary>
        public string vip_refund_card_validate_message { get; set; }
        /// <summary>
        /// 建卡后是否发卡，1：是，需要发卡，0：不发卡，根据不同POS请求的pos_code进行返回，默认请求默认值
        /// </summary>
        public string if_made_card { get; set; }
        /// <summary>
        /// 开卡之后擦卡或者写卡失败之后需要去掉开卡会员的错误提示信息非空标识，需要弹窗提醒
        /// </summary>
        public string open_card_error_message { get; set; }
        /// <summary>
        /// 是否退卡 1:为已退卡
        /// </summary>
        public string refund_vip { get; set; }
        /// <summary>
        /// 退卡提示信息
        /// </summary>
        public string refund_msg { get; set; }
        /// <summary>
        /// 退卡电子储值
        /// </summary>
        public string refund_e_balance { get; set; }
        /// <summary>
        /// 退卡充值余额
        /// </summary>
        public string refund_recharge_balance { get; set; }
        /// <summary>
        /// 账户有效期
        /// </summary>
        public string expiration_time { get; set; }
        /// <summary>
        /// 是否允许充值，1可以充值，0不能充值；（此功能返回空，平台也能正确处理，但为了兼容性建议此字段有值返回）
        /// </summary>
        public string is_recharge { get; set; }
        /// <summary>
        /// 如果充值返回的描述，可能为判断VIP类型返回1或0
        /// </summary>
        public string recharge_message { get; set; }
    }
    /// <summary>
    /// IC卡 会员资料
    /// </summary>
    public class ic_card_info
    {
        /// <summary>
        /// 是否物理卡换真实卡 0 不是 1 是
        /// </summary>
        public string has_card_change { get; set; }
        /// <summary>
        /// 储值金额
        /// </summary>
        public string ic_sys_money { get; set; }
        /// <summary>
        /// 提示信息
        /// </summary>
        public string notify_msg { get; set; }
    }
}
