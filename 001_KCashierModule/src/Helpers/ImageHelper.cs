/*
 * Saves a WPF image to disk and keeps any file already at the target path until the new one has
 * been written.
 */
using J.Core.Ioc;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Resources;

namespace K.CashierModule.Helpers
{
    public class ImageHelper
    {
        /// <summary>
        /// The image is encoded as JPEG at quality 50. An existing file is first moved to a temp
        /// subfolder; it is deleted after a successful write, or moved back if encoding or writing
        /// throws. Errors are not rethrown. An imageSource that is not a BitmapSource fails the
        /// cast, so no new file is written.
        /// </summary>
        public static void SaveImageSourceAsPng(ImageSource imageSource, string filePath)
        {
            var dir = Path.GetDirectoryName(filePath);
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            bool existFile = false;
            var bakFile = string.Empty;
            if (File.Exists(filePath))
            {
                var path1 = Path.Combine(dir, "temp");
                if (!Directory.Exists(path1)) Directory.CreateDirectory(Path.Combine(dir, "temp"));
                existFile = true;
                bakFile = Path.Combine(path1, Path.GetFileName(filePath));
                File.Move(filePath, bakFile);
            }

            try {
                var bitmap = (BitmapSource)imageSource;
                var encoder = new JpegBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bitmap));
                encoder.QualityLevel = 50;
                using (MemoryStream stream = new MemoryStream())
                {
                    encoder.Save(stream);
                    // Rewinding is needed so that CopyTo starts at the first encoded byte.
                    stream.Position = 0;
                    using (FileStream fs = new FileStream(filePath, FileMode.Create))
                    {
                        stream.CopyTo(fs);
                    }
                }
                if (existFile) File.Delete(bakFile);
            }
            catch { if (existFile) File.Move(bakFile, filePath); }
            
        }

    }
}
