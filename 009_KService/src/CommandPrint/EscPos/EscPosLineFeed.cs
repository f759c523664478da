/*
 * Emits a single fixed byte that advances the paper one line.
 */
namespace K.Service.CommandPrint.EscPos{

    /// <summary>
    /// 换行 LF
    /// </summary>
    public class EscPosLineFeed : EscPosCommand {
        public override byte[] ToBytes() {
            return new byte[] { 0x0A };
        }
    }
}
