namespace K.Service.Dtos.Ai
{
    /// <summary>
    /// POS初始化(激活)参数
    /// </summary>
    public class InitPOSDto
    {
        /// <summary>
        /// 激活码
        /// </summary>
        public string SnNo { get; set; }
        /// <summary>
        /// 门店编号
        /// </summary>
        public string ShopId { get; set; }
    }
}
