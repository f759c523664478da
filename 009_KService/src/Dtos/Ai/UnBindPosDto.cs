namespace K.Service.Dtos.Ai
{
    /// <summary>
    /// 解绑POS参数
    /// </summary>
    public class UnBindPosDto
    {
        /// <summary>
        /// 激活码
        /// </summary>
        public string SnNo { get; set; }
    }
}
