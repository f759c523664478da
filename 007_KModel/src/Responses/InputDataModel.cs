namespace K.Model.Responses
{
    /// <summary>
    /// 输入黄绿灯不要输入相关信息返回对象
    /// </summary>
    public class InputDataModel
    {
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
        /// 友好提示
        /// </summary>
        public string message { get; set; }
        /// <summary>
        /// 1 表示UI需要清空当前输入值，2 不输入
        /// </summary>
        public string key { get; set; }
        /// <summary>
        /// 当WEB调用时不为空；1代表需要语音提示
        /// </summary>
        public string ai_code { get; set; }
        /// <summary>
        /// 长电没对图片识别出的结果语音播报
        /// </summary>
        public string ai_code_new { get; set; }
        /// <summary>
        /// 语音播报
        /// </summary>
        public string ai_voice { get; set; }
        /// <summary>
        /// 0 需要语音交互; 1 不需要语音交互; 2文字
        /// </summary>
        public string ok { get; set; }
        /// <summary>
        /// 标题名称
        /// </summary>
        public string title { get; set; }
        /// <summary>
        /// Json.NET maps cancel_text onto this property through the attribute, so the C# name can
        /// change without breaking binding, but the string inside the attribute cannot.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("cancel_text")]
        public string CancelText { get; set; }
        /// <summary>
        /// 会员编号
        /// </summary>
        [Newtonsoft.Json.JsonProperty("vip_no")]
        public string VipNo { get; set; }
        /// <summary>
        /// Bound from vip_cls_no by attribute, just as PayDataModel.VipClsNo is.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("vip_cls_no")]
        public string VipClsNo { get; set; }
        /// <summary>
        /// 是否需要弹出语音验证界面
        /// </summary>
        public bool IsNeedCallInput { get; set; }
        /// <summary>
        /// 是否是继续结算
        /// </summary>
        public bool IsContinuePay { get; set; }
        #region 手动修改商品价格
        /// <summary>
        /// 1、手动修改商品价格
        /// 2、指定价修改商品价格
        /// </summary>
        public string Operate { get; set; } = "";
        /// <summary>
        /// 指定价修改商品价格时传过来的指定价
        /// </summary>
        public string Assist { get; set; } = "";
        /// <summary>
        /// 商品数据
        /// </summary>
        public OrderCartListModel Item { get; set; }
        #endregion
    }
}
