/*
 * Builds QR code bitmaps with ZXing and converts a System.Drawing bitmap into a WPF ImageSource so
 * the code can be shown in WPF controls.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using ZXing;
using ZXing.Common;
using ZXing.QrCode;

namespace K.CashierModule.Helpers
{
    public static class QRCodeHelper
    {
        /// <summary>
        /// 生成 QR Code
        /// </summary>
        public static Bitmap CreateQRCode(string asset, int width = 400, int height = 100)
        {
            // Margin 0 leaves no quiet zone around the symbol. DisableECI keeps the ECI marker out
            // of the encoded data, while the text is still encoded as UTF-8.
            EncodingOptions options = new QrCodeEncodingOptions()
            {
                DisableECI = true,
                CharacterSet = "UTF-8",
                Width = width,
                Height = height,
                Margin = 0
            };
            BarcodeWriter writer = new BarcodeWriter();
            writer.Format = BarcodeFormat.QR_CODE;
            writer.Options = options;
            return writer.Write(asset);
        }

        /// <summary>
        /// 把bitmap转成OS.Media.ImageSource格式用来显示
        /// </summary>
        public static System.Windows.Media.ImageSource ToImageSource(this Bitmap bitmap)
        {
            BitmapImage bitmapImage = new BitmapImage();
            try
            {
                // The stream is left open because, with the default cache option, BitmapImage may
                // still read from it after EndInit.
                MemoryStream ms = new MemoryStream();
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                // Save leaves the position at the end, so the stream is rewound for the decoder to
                // read from the first byte.
                ms.Position = 0;
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = ms;
                bitmapImage.EndInit();

            }
            catch (Exception)
            {
            }
            return bitmapImage;
        }
    }
}
