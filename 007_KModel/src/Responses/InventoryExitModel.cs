namespace K.Model.Responses
{
    /// <summary>
    /// 是否可以盘点
    /// </summary>
    public class InventoryExitModel
    {
        /// <summary>
        /// 状态：1代表可以进入；1放到term；0放在body中提示
        /// </summary>
        public string state { get; set; }
    }
}
