/*
 * Turns text into GBK bytes for the printer. With no width or with Normal alignment the text goes
 * out as is; otherwise each line is padded to the width in GBK bytes and rejoined with CRLF.
 */
using System;
using System.Linq;
using System.Text;

namespace K.Service.CommandPrint.EscPos{

    /// <summary>
    /// 打印文字（GBK 编码）；给出行宽时按对齐方式逐行排版，汉字占两格
    /// </summary>
    public class EscPosPlainString : EscPosCommand {
        /// <summary>
        /// 打印机字符编码 GBK
        /// </summary>
        public static Encoding PrinterEncoding => Encoding.GetEncoding(936);

        private readonly string text;
        private readonly int charWidth;
        private readonly PlainStringAlignment alignment;

        public EscPosPlainString(string text) : this(text, 0, PlainStringAlignment.Normal) {
        }

        public EscPosPlainString(string text, int charWidth, PlainStringAlignment alignment) {
            this.text = text ?? "";
            this.charWidth = charWidth;
            this.alignment = alignment;
        }

        public override byte[] ToBytes() {
            if (alignment == PlainStringAlignment.Normal || charWidth <= 0) {
                return PrinterEncoding.GetBytes(text);
            }
            // CRLF is folded to LF before splitting, so both endings give the same lines; a lone
            // CR is not a break.
            var lines = text.Replace("\r\n", "\n").Split('\n').Select(FormatLine);
            return PrinterEncoding.GetBytes(string.Join("\r\n", lines));
        }

        private static int Width(string s) {
            // The GBK byte count serves as column width: ASCII takes one, a Chinese character two,
            // so 合计12 measures 6.
            return PrinterEncoding.GetByteCount(s);
        }

        private string FormatLine(string line) {
            var space = Math.Max(0, charWidth - Width(line));
            switch (alignment) {
                case PlainStringAlignment.Left:
                    return line + new string(' ', space);
                case PlainStringAlignment.Right:
                    return new string(' ', space) + line;
                case PlainStringAlignment.Center:
                    // Odd padding puts the extra space on the right: at width 10, abc gets 3
                    // spaces left and 4 right.
                    return new string(' ', space / 2) + line + new string(' ', space - space / 2);
                case PlainStringAlignment.Both:
                    var trimmed = line.Trim();
                    var split = trimmed.IndexOfAny(new[] { ' ', '\t' });
                    if (split < 0) {
                        return line;
                    }
                    var head = trimmed.Substring(0, split);
                    var tail = trimmed.Substring(split).Trim();
                    // First word goes left and the rest right, with at least one space between: at
                    // width 32, 合计 and 12.50 get 32-4-5 = 23 spaces. A line without a space or tab
                    // comes back unpadded.
                    return head + new string(' ', Math.Max(1, charWidth - Width(head) - Width(tail))) + tail;
                default:
                    return line;
            }
        }
    }
}
