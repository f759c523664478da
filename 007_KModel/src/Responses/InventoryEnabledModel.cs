namespace K.Model.Responses
{
    /// <summary>
    /// 是否可用
    /// </summary>
    public class InventoryEnabledModel
    {
        /// <summary>
        /// 是否可用 1 可用 0 不可用 拼接相关原因
        /// </summary>
        public string enabled { get; set; }
    }
}
