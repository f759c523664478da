/*
 * Emits three bytes, the last being the ChinestTextStyle value cast to byte, so only its low eight
 * bits reach the printer.
 */
namespace K.Service.CommandPrint.EscPos{

    /// <summary>
    /// 设置汉字字符模式 FS ! n
    /// </summary>
    public class EscPosSetChineseTextStyle : EscPosCommand {
        private readonly ChinestTextStyle style;

        public EscPosSetChineseTextStyle(ChinestTextStyle style) {
            this.style = style;
        }

        public override byte[] ToBytes() {
            return new byte[] { 0x1C, 0x21, (byte)style };
        }
    }
}
