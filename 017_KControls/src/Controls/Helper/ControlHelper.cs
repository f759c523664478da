/*
 * Converts a base64 image string into a frozen BitmapImage, and picks between two font sizes
 * depending on the screen resolution.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;

namespace K.Controls.Controls.Helper
{
    /// <summary>
    /// 控件辅助
    /// </summary>
    public static class ControlHelper
    {
        /// <summary>
        /// base64 转图片，失败时返回空
        /// </summary>
        /// <param name="base64">图片的base64（可带 data:image/...;base64, 前缀）</param>
        /// <returns></returns>
        public static BitmapImage decodeBase64ToImage(string base64)
        {
            if (string.IsNullOrEmpty(base64))
            {
                return null;
            }
            try
            {
                // Drops everything up to and including the seven-character marker. A data URI is
                // therefore decoded from just after its comma, while a plain base64 string is used
                // whole.
                int index = base64.IndexOf("base64,", StringComparison.Ordinal);
                if (index >= 0)
                {
                    base64 = base64.Substring(index + 7);
                }
                var bytes = Convert.FromBase64String(base64);
                var image = new BitmapImage();
                using (var stream = new MemoryStream(bytes))
                {
                    image.BeginInit();
                    // OnLoad reads the whole stream during EndInit, which lets the using block
                    // dispose the stream. Freeze makes the image usable from other threads.
                    // Invalid base64 or image data lands in the catch and returns null.
                    image.CacheOption = BitmapCacheOption.OnLoad;
                    image.StreamSource = stream;
                    image.EndInit();
                }
                image.Freeze();
                return image;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 按分辨率取字号：1920x1080 用大字号，其它用小字号
        /// </summary>
        public static double AdjustFontSize(double size, double smallSize)
        {
            // For example, AdjustFontSize(20, 16) returns 20 when AutoControl.Is1920x1080 is true
            // and 16 otherwise.
            return AutoControl.Is1920x1080() ? size : smallSize;
        }
    }
}
