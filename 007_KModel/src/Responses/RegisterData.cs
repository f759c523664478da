namespace K.Model.Responses
{
    /// <summary>
    /// Terminal registration values: store, auto value and POS code.
    /// </summary>
    public class RegisterData
    {
        /// <summary>
        /// 注册门店编码   
        /// </summary>
        public string brh_no { get; set; }
        /// <summary>
        /// 注册收银机auto值   
        /// </summary>
        public string auto { get; set; }
        /// <summary>
        /// 注册收银机posCode值
        /// </summary>
        public string pos_code { get; set; }
    }
}
