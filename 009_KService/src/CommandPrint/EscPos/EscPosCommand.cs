namespace K.Service.CommandPrint.EscPos
{
    /// <summary>
    /// ESC/POS 指令基类：每条指令给出要发往打印机的字节
    /// </summary>
    public abstract class EscPosCommand
    {
        public abstract byte[] ToBytes();
    }
}
