/*
 * Builds the printer byte sequence for a QR code from a string, using the printer's GBK encoding
 * for the data.
 */
using System.Collections.Generic;

namespace K.Service.CommandPrint.EscPos{

    /// <summary>
    /// 打印条码；二维码用 GS ( k：模型2、模块大小6、纠错级别M、存入数据后打印
    /// </summary>
    public class EscPosBarcode : EscPosCommand {
        private readonly BarcodeType type;
        private readonly string data;

        public EscPosBarcode(BarcodeType type, string data) {
            this.type = type;
            this.data = data ?? "";
        }

        public override byte[] ToBytes() {
            var content = EscPosPlainString.PrinterEncoding.GetBytes(data);
            // The store length counts the three bytes after pH plus the data in encoded bytes,
            // written low byte first. Example: 10 data bytes give 13, sent as 13 and 0; 300 bytes
            // give 303, sent as 47 and 1.
            var store = content.Length + 3;
            var bytes = new List<byte>();
            bytes.AddRange(new byte[] { 0x1D, 0x28, 0x6B, 0x04, 0x00, 0x31, 0x41, 0x32, 0x00 });
            bytes.AddRange(new byte[] { 0x1D, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x43, 0x06 });
            bytes.AddRange(new byte[] { 0x1D, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x45, 0x31 });
            bytes.AddRange(new byte[] { 0x1D, 0x28, 0x6B, (byte)(store % 256), (byte)(store / 256), 0x31, 0x50, 0x30 });
            bytes.AddRange(content);
            bytes.AddRange(new byte[] { 0x1D, 0x28, 0x6B, 0x03, 0x00, 0x31, 0x51, 0x30 });
            return bytes.ToArray();
        }
    }
}
