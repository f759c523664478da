namespace K.Model.Responses
{
    /// <summary>
    /// Terminal configuration. Flags are strings, mostly 0 or 1; Cashbox opens the drawer only when
    /// it is exactly 1, and win_keyboard_mode takes xian, yin or fix.
    /// </summary>
    public class ConfigModel
    {
        /// <summary>
        /// 使用银联的商品销售
        /// </summary>
        public string is_bank_item_marketing { get; set; }

        /// <summary>
        /// 非退货单是否启用授权刷卡开关 0-不启用 1-启用
        /// </summary>
        public string pos_auth_swipe_card_switch { get; set; }

        /// <summary>
        /// 标签机 宽度
        /// </summary>
        public string label_width { get; set; }

        /// <summary>
        /// 标签机 列数
        /// </summary>
        public string label_column { get; set; }

        /// <summary>
        /// 标签机 数量
        /// </summary>
        public string label_row { get; set; }

        /// <summary>
        /// 标签机 是否展示商品名称
        /// </summary>
        public string label_show_name { get; set; }

        /// <summary>
        /// 标签机 是否展示商品编码
        /// </summary>
        public string label_show_code { get; set; }

        /// <summary>
        /// 标签机 是否展示商品图片
        /// </summary>
        public string label_show_image { get; set; }

        /// <summary>
        /// 标签机 是否展示商品价格
        /// </summary>
        public string label_show_price { get; set; }

        /// <summary>
        /// 标签机 是否展示规格
        /// </summary>
        public string label_show_spec { get; set; }

        /// <summary>
        /// 可显示行数
        /// </summary>
        public string Item_rows { get; set; }

        /// <summary>
        /// 是否开钱箱 1-开启，1以外不开
        /// </summary>
        public string Cashbox { get; set; }

        /// <summary>
        /// 网通版键盘 xian-显示，yin-隐藏, fix-强制显示
        /// </summary>
        public string win_keyboard_mode { get; set; }

        /// <summary>
        /// 是否为24小时门店 1-是、0-否
        /// </summary>
        public string Branch_24hour { get; set; }

        /// <summary>
        /// 打开钱箱时是否需要密码 1-需要、 0-不需要
        /// </summary>
        public string pos_cashbox_open_password { get; set; }

        /// <summary>
        /// 是否开启优惠券功能 0-不开启、 1-开启
        /// </summary>
        public string pos_coupon_manage_switch { get; set; }

        /// <summary>
        /// 是否支持优惠券查询 1-支持  0-不支持
        /// </summary>
        public string is_support_coupon_vip_query { get; set; }

        /// <summary>
        /// 代用券查询金额显示 1-显示正数 2-显示负数
        /// </summary>
        public string is_proxy_show { get; set; }

        /// <summary>
        /// 是否支持收银员自定义充值金额 0-  不支持 1-支持
        /// </summary>
        public string is_recharge_custom_amount { get; set; }

        /// <summary>
        /// 是否开启刷卡授权 1-是 、0-否
        /// </summary>
        public string pos_auth_card_switch { get; set; }

        /// <summary>
        /// 是否开启外卖 1-是 0-否
        /// </summary>
        public string is_takeout { get; set; }

        /// <summary>
        /// 代用券端口
        /// </summary>
        public string proxy_port { get; set; }

        /// <summary>
        /// 是否采用预设商品菜单 1-是 0-否
        /// </summary>
        public string preset_item_exist { get; set; }

        /// <summary>
        /// 会员类型 0-默认，1-电话，2-卡号
        /// </summary>
        public string vip_type { get; set; }

        /// <summary>
        /// 是否启用支付宝刷付款码 1-启用 0-不启用
        /// </summary>
        public string Pos_Card_Pwd { get; set; }

        /// <summary>
        /// 刷付款码失败消息
        /// </summary>
        public string pos_card_pwd_error_msg { get; set; }

        /// <summary>
        /// 是否显示优惠 1-显示、0-不显示
        /// </summary>
        public string is_show_discount { get; set; }

        /// <summary>
        /// 是否开启副屏 1-开启  0-不开启
        /// </summary>
        public string is_dual_screen { get; set; }

        /// <summary>
        /// 副屏设定
        /// </summary>
        public DoubleScreenSetModel dual_screen_setting { get; set; }

        /// <summary>
        /// 支持显示改价 1-显示、0-隐藏
        /// </summary>
        public string is_display_change_password { get; set; }

        /// <summary>
        /// 系统名称
        /// </summary>
        public string erp_name { get; set; }

        /// <summary>
        /// 是否支持vip+ 0-否 1-是
        /// </summary>
        public string is_support_vip_plus { get; set; }

        /// <summary>
        /// 是否开启收银动画 0-否 1-是
        /// </summary>
        public string is_cashier_animation { get; set; }

        /// <summary>
        /// 快捷键是否显示搜索栏 0-否 1-是
        /// </summary>
        public string is_input_search { get; set; }

        /// <summary>
        /// 是否启用二次联动预设商品 0-否 1-是
        /// </summary>
        public string is_preset_item_secondary { get; set; }

        /// <summary>
        /// 挂单允许退出录单
        /// </summary>
        public string hang_can_exit_pos { get; set; }

        /// <summary>
        /// 挂单退出录单提示语
        /// </summary>
        public string hang_pos_msg { get; set; }

        /// <summary>
        /// 是否支持服务员打印 0-否 1-是
        /// </summary>
        public string is_support_print_saleman_group { get; set; }

        /// <summary>
        /// 收银界面是否显示付款码 0-否 1-是
        /// </summary>
        public string is_vip_pay_first { get; set; }

        /// <summary>
        /// 退货单写卡是否可修改 0-可修改 1-不可修改
        /// </summary>
        public string is_not_edit_vip_refund_card { get; set; }

        /// <summary>
        /// 预设菜单模式 0-正常模式 1-小键盘
        /// </summary>
        public string is_preset_item_keyboard { get; set; }

        /// <summary>
        /// 是否支持传统会员支付 0-否 1-是
        /// </summary>
        public string is_support_custom_pay { get; set; }

        /// <summary>
        /// 是否开启支付宝当面付 0-否 1-是
        /// </summary>
        public string is_nfc_alipay_auth { get; set; }

        /// <summary>
        /// 购物车字体大小 0-默认 1-调整大小
        /// </summary>
        public string cart_font_size { get; set; }

        /// <summary>
        /// 是否显示桌面商品信息 0-否 1-是
        /// </summary>
        public string is_show_desktop_goods_info { get; set; }
    }
}
