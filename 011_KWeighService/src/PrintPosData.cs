namespace K.WeighService
{
    /// <summary>
    /// 秤打印数据（收银端序列化的打印列表中的一项）
    /// </summary>
    public class PrintPosData
    {
        public bool isBmp { get; set; }
        public string content { get; set; }
    }
}
