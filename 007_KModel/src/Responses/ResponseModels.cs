using K.Model.Requests;

namespace K.Model.Responses
{
    /// <summary>
    /// 前台设置数据
    /// </summary>
    public class SetPosDataModel
    {

        /// <summary>
        /// 显示数据
        /// </summary>
        public ShowData show_data { get; set; }

        /// <summary>
        /// 是否代理显示
        /// </summary>
        public string is_proxy_show { get; set; }

        /// <summary>
        /// 是否存在待取订单
        /// </summary>
        public string preset_item_exist { get; set; }

        /// <summary>
        /// 是否允许修改门店
        /// </summary>
        public string is_storeid_show { get; set; }

        /// <summary>
        /// 待取订单数量
        /// </summary>
        public string preset_item_count { get; set; }

        /// <summary>
        /// 是否客户端设置待取订单
        /// </summary>
        public string is_client_set_preset_item { get; set; }

        /// <summary>
        /// 是否显示待取订单界面
        /// </summary>
        public string is_preset_item_show { get; set; }

        /// <summary>
        /// 是否允许小电获客
        /// </summary>
        public string is_xdd_pay_show { get; set; }

        /// <summary>
        /// 不允许出现待取订单原因
        /// </summary>
        public string preset_item_scope_disable { get; set; }

        /// <summary>
        /// 不允许出现待取订单原因
        /// </summary>
        public string is_show_preset_item_disable { get; set; }

        /// <summary>
        /// 是否显示二次开单
        /// </summary>
        public string is_fresh_preset_show { get; set; }

        /// <summary>
        /// 不显示二次开单的原因
        /// </summary>
        public string is_fresh_preset_disable { get; set; }

        /// <summary>
        /// 是否商品编码识别
        /// </summary>
        public string is_plu_code_valid { get; set; }

        /// <summary>
        /// Status text returned with the settings. It sits beside ok, which is also a string and
        /// not a bool.
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// Success flag carried as a string, so it must be compared as text.
        /// </summary>
        public string ok { get; set; }

        public string phone { get; set; }

        /// <summary>
        /// Title text that travels with message and phone.
        /// </summary>
        public string title { get; set; }

        /// <summary>
        /// 是否显示快捷菜单功能描述
        /// </summary>
        public string is_hot_menu_show { get; set; }

        /// <summary>
        /// 营业模式
        /// </summary>
        public string operation_mode_list { get; set; }
    }

    #region 前台异步设置数据

    /// <summary>
    /// 前台异步设置的数据
    /// </summary>
    public class ShowData
    {
        /// <summary>
        /// 是否输入模式
        /// </summary>
        public string is_input_search { get; set; }

        /// <summary>
        /// 是否允许3种模式待取订单同时显示
        /// </summary>
        public string is_preset_item_secondary { get; set; }

        /// <summary>
        /// 是否二维码
        /// </summary>
        public string is_xdd_pay_open { get; set; }

        /// <summary>
        /// POS编码
        /// </summary>
        public string pos_code { get; set; }

        /// <summary>
        /// 当前语言
        /// </summary>
        public string lang { get; set; }

        /// <summary>
        /// 是否代理显示
        /// </summary>
        public string is_proxy { get; set; }

        /// <summary>
        /// 是否展示列名称
        /// </summary>
        public string label_column { get; set; }

        /// <summary>
        /// Store code used by the terminal. XddPaySetting has its own store_id, and the two are
        /// separate fields.
        /// </summary>
        public string store_id { get; set; }

        /// <summary>
        /// 商铺名称
        /// </summary>
        public string business_code { get; set; }

        /// <summary>
        /// 是否外卖远程下单
        /// </summary>
        public string is_takeout { get; set; }

        /// <summary>
        /// 是否显示待取订单界面
        /// </summary>
        public string is_show_preset_item { get; set; }

        /// <summary>
        /// 是否显示双屏
        /// </summary>
        public string is_dual_screen { get; set; }

        /// <summary>
        /// 是否允许显示待取订单的原因
        /// </summary>
        public string preset_item_scope { get; set; }

        /// <summary>
        /// 小电开单pos基础设置
        /// </summary>
        public XddPaySetting xdd_pay_setting { get; set; }

        /// <summary>
        /// 是否出现收银详情切换动画
        /// </summary>
        public string is_cashier_animation { get; set; }

        /// <summary>
        /// 是否同一行的商品合并显示
        /// </summary>
        public string is_merge_same_rows { get; set; }

        /// <summary>
        /// 是否允许显示二次开单
        /// </summary>
        public string is_fresh_preset { get; set; }

        /// <summary>
        /// 是否商品编码识别
        /// </summary>
        public string is_plu_code_valid { get; set; }

        /// <summary>
        /// 是否语音播报
        /// </summary>
        public string is_voice_broadcast { get; set; }

        /// <summary>
        /// Flag for a kilogram display switch, carried as a string like the other flags.
        /// </summary>
        public string is_kg_switch_display { get; set; }

        /// <summary>
        /// 购物车商品字体是否变大
        /// </summary>
        public string cart_font_size { get; set; }

        /// <summary>
        /// Whether the salesperson name is shown. The matching _switch field below is a separate
        /// value and neither one is derived from the other.
        /// </summary>
        public string is_show_sale_man_name { get; set; }

        /// <summary>
        /// Switch state that goes with is_show_sale_man_name.
        /// </summary>
        public string is_show_sale_man_name_switch { get; set; }

        /// <summary>
        /// 营业模式
        /// </summary>
        public string operation_mode { get; set; }

        /// <summary>
        /// 小电开单QueryConfimOrderResult返回值是否保留
        /// </summary>
        public string xdd_confirm_success_query { get; set; }

        /// <summary>
        /// 小电开单后二次确认
        /// </summary>
        public string xdd_second_success_confirm { get; set; }
    }

    /// <summary>
    /// Base settings for the pay channel named in ShowData.xdd_pay_setting. mid, key and
    /// return_password are credentials, so they should be kept out of logs and printouts.
    /// </summary>
    public class XddPaySetting
    {
        public string mid { get; set; }
        public string key { get; set; }
        public string return_password { get; set; }
        public string store_id { get; set; }
        /// <summary>
        /// Whether store_id may be changed here, given as a string flag.
        /// </summary>
        public string store_id_enable { get; set; }
        /// <summary>
        /// 校验短信码必传true  否者false
        /// </summary>
        public string sms_code { get; set; }
        /// <summary>
        /// 支持电话为true   否者false
        /// </summary>
        public string phone { get; set; }
    }

    #endregion
}
