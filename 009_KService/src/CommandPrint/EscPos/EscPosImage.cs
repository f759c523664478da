/*
 * Carries image bytes and their text for whatever reads the command list. Its ToBytes returns an
 * empty array, so it adds nothing to the printer stream.
 */
namespace K.Service.CommandPrint.EscPos{

    /// <summary>
    /// 图片（条码、二维码、图片的图像数据及其文字）；发往打印机的点阵数据由紧随其后的指令给出，本指令不产生字节
    /// </summary>
    public class EscPosImage : EscPosCommand {
        public EscPosImage(byte[] imageData, string text) {
            ImageData = imageData;
            Text = text;
        }

        /// <summary>
        /// 图像文件数据
        /// </summary>
        public byte[] ImageData { get; }

        /// <summary>
        /// 图像对应的文字
        /// </summary>
        public string Text { get; }

        public override byte[] ToBytes() {
            return new byte[0];
        }
    }
}
