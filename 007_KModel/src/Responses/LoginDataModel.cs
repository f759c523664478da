namespace K.Model.Responses
{
    /// <summary>
    /// 登录返回值模型
    /// </summary>
    public class LoginDataModel
    {
        /// <summary>
        /// 公司编码
        /// </summary>
        public string company_no { get; set; }

        /// <summary>
        /// 收银机软件版本
        /// </summary>
        public string version { get; set; }

        /// <summary>
        /// 货币符号
        /// </summary>
        public string currency_symbol { get; set; }

        #region 用户模型、权限模型、配置模型字段
        /// <summary>
        /// These nested models bind by their property names, so renaming User, Power, Config, Funcs
        /// or Setting breaks login deserialization.
        /// </summary>
        public UserModel User { get; set; }
        public PowerModel Power { get; set; }
        public ConfigModel Config { get; set; }
        public FuncsModel Funcs { get; set; }
        public SettingModel Setting { get; set; }
        /// <summary>
        /// 日志保存天数
        /// </summary>
        public string log_save_days { get; set; }
        /// <summary>
        /// 当前系统时间
        /// </summary>
        public string now { get; set; }
        /// <summary>
        /// 是否已开启练习模式
        /// </summary>
        public string Is_Practice { get; set; }
        /// <summary>
        /// 充值必须绑定会员卡
        /// </summary>
        public string is_recharge_must_vip { get; set; }
        /// <summary>
        /// 是否显示练习模式的界面左上角标志
        /// </summary>
        public string Is_Show_Practice_Title { get; set; }
        /// <summary>
        /// Kept as a raw string; the client decides what value turns debugging on.
        /// </summary>
        public string debug { get; set; }
        /// <summary>
        /// 当前操作员模式名称
        /// </summary>
        public string title { get; set; }
        /// <summary>
        /// 会员新老版本（1-是3.0会员营销系统，0-2.0会员系统）
        /// </summary>
        public string pos_vip_type { get; set; }
        /// <summary>
        /// 会员快捷键功能
        /// </summary>
        public string pos_pay_vip_fast { get; set; }
        /// <summary>
        /// 会员快捷键绑定的快捷键编码
        /// </summary>
        public string pos_pay_vip_fast_key { get; set; }
        /// <summary>
        /// 是否展示改价签切换按钮
        /// </summary>
        public string is_show_price_tag_setting { get; set; }
        /// <summary>
        /// ic卡绑定方式
        /// </summary>
        public string ic_card_mode { get; set; }
        /// <summary>
        /// Undocumented flag passed through as a string.
        /// </summary>
        public string is_refund_default_pay { get; set; }
        #endregion
    }
}
