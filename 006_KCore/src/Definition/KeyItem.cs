namespace K.Core.Definition
{
    /// <summary>
    /// 按键命令：Key 为命令名
    /// </summary>
    public class KeyItem
    {
        public string Key { get; set; }
    }
}
