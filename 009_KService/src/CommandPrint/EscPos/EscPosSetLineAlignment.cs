/*
 * Emits three bytes ending in the LineAlignment value cast to byte; the value is not range-checked
 * here.
 */
namespace K.Service.CommandPrint.EscPos{

    /// <summary>
    /// 设置行对齐 ESC a n
    /// </summary>
    public class EscPosSetLineAlignment : EscPosCommand {
        private readonly LineAlignment alignment;

        public EscPosSetLineAlignment(LineAlignment alignment) {
            this.alignment = alignment;
        }

        public override byte[] ToBytes() {
            return new byte[] { 0x1B, 0x61, (byte)alignment };
        }
    }
}
