/*
 * Emits three bytes ending in the TextStyle value cast to byte, so only its low eight bits are
 * sent.
 */
namespace K.Service.CommandPrint.EscPos{

    /// <summary>
    /// 设置英文字符模式 ESC ! n
    /// </summary>
    public class EscPosSetTextStyle : EscPosCommand {
        private readonly TextStyle style;

        public EscPosSetTextStyle(TextStyle style) {
            this.style = style;
        }

        public override byte[] ToBytes() {
            return new byte[] { 0x1B, 0x21, (byte)style };
        }
    }
}
