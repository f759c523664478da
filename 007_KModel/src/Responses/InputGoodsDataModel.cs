namespace K.Model.Responses
{
    /// <summary>
    /// 商品相关验证返回对象
    /// </summary>
    public class InputGoodsDataModel: CommonMsgModel
    {

        /// <summary>
        /// These mirror Assist, Item and Operate in InputDataModel but use lower-case names, so
        /// they bind directly to the server keys without attributes.
        /// </summary>
        public string assist { get; set; }
        public OrderCartListModel item { get; set; }
        public string operate { get; set; }
        /// <summary>
        /// 输入的授权工号
        /// </summary>
        public string auth_name { get; set; }
        /// <summary>
        /// 0 系统判定需要主管授权的场景  
        /// 1 系统判定 无需授权的场景
        /// 2 绿灯输入场景，系统允许员工自主选择是否授权。
        /// </summary>
        public string auth_type { get; set; }
        /// <summary>
        /// 1 表示UI需要清空当前输入值，2 不输入
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// 友好提示
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// 0 需要语音交互; 1 不需要语音交互; 2文字
        /// </summary>
        public string ok { get; set; }
        /// <summary>
        /// 标题名称
        /// </summary>
        public string title { get; set; }
    }
}
