/*
 * Wraps bytes that are already encoded as an ESC/POS command that adds nothing to them; null
 * becomes an empty array that writes nothing.
 */
using K.Service.CommandPrint.EscPos;

namespace K.CashierModule.Helpers.PrintTool
{
    /// <summary>
    /// 原样发往打印机的字节（图片点阵、切纸、钱箱等已编好的指令）
    /// </summary>
    public class EscPosRawData : EscPosCommand
    {
        private readonly byte[] data;

        public EscPosRawData(byte[] data)
        {
            this.data = data ?? new byte[0];
        }

        public override byte[] ToBytes()
        {
            // Returns the stored array itself, not a copy.
            return data;
        }
    }
}
