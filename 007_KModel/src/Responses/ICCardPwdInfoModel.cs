namespace K.Model.Responses
{
    /// <summary>
    /// IC卡密钥
    /// </summary>
    public class ICCardPwdInfoModel
    {
        /// <summary>
        /// IC卡密钥
        /// </summary>
        public string pos_card_pwd { get; set; }
        /// <summary>
        /// IC卡类型
        /// </summary>
        public string card_erp_type { get; set; }
        /// <summary>
        /// IC卡实际类型
        /// </summary>
        public string card_erp_type_actuality { get; set; }
    }
}
