/*
 * Emits a fixed two-byte reset command; it takes no parameters and holds no state.
 */
namespace K.Service.CommandPrint.EscPos{

    /// <summary>
    /// 初始化打印机 ESC @
    /// </summary>
    public class EscPosInitialize : EscPosCommand {
        public override byte[] ToBytes() {
            return new byte[] { 0x1B, 0x40 };
        }
    }
}
