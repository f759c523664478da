/*
 * Holds static image helpers: ZXing renders a Code 128 barcode or a UTF-8 QR code as a Bitmap, and
 * a converter turns a Bitmap into a WPF ImageSource through an in-memory BMP stream.
 */
using K.Core.Tools;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using ZXing;
using ZXing.Common;

namespace K.CashierModule.Helpers.PrintTool
{
	public static class PrintUtil
	{
		public static Bitmap GenerateImageByCode(string content, int width = 400, int height = 100)
		{
			// PureBarcode with Margin 0 draws only the bars, with no text under them and no added
			// margin.
			var encoder = new BarcodeWriter { Format = BarcodeFormat.CODE_128 };
			var formatObj = new EncodingOptions() { Width = width, Height = height, Margin = 0, PureBarcode = true };
			encoder.Options = formatObj;
			return encoder.Write(content);
		}
		public static Bitmap CreateQRCode(string asset, int width = 400, int height = 100)
		{
			//二维码编码参数
			ZXing.QrCode.QrCodeEncodingOptions qrFormat = new ZXing.QrCode.QrCodeEncodingOptions();
			// Leaves the ECI marker out of the QR data while still encoding the text as UTF-8.
			qrFormat.DisableECI = true;
			//设置编码格式：utf-8
			qrFormat.CharacterSet = "UTF-8";
			//设置图片的宽高
			qrFormat.Width = width;
			qrFormat.Height = height;
			//无边框
			qrFormat.Margin = 0;

			//实例化编码器
			var encoder = new BarcodeWriter();
			encoder.Format = BarcodeFormat.QR_CODE;
			encoder.Options = qrFormat;

			return encoder.Write(asset);
		}

		/// <summary>
		/// 把一个Bitmap转化为ImageSource
		/// </summary>
		/// <param name="bitmap">你想要转化的Bitmap</param>
		/// <returns>返回转化后的ImageSource</returns>
		public static System.Windows.Media.ImageSource ToImageSource(Bitmap bitmap)
		{
			//创建BitmapImage，用来过渡
			var res = new BitmapImage();
			// Any failure while saving or loading is swallowed, and the caller then gets a
			// BitmapImage with no image data.
			try
			{
				//将Bitmap装入内存中传递
				MemoryStream ms = new MemoryStream();
				//将Bitmap作为bmp格式保存到ms内存流中（也就是bitmap中的数据流）
				bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
				// Rewinds the stream after Save so that BitmapImage reads the BMP from its first
				// byte.
				ms.Position = 0;
				//开始初始化BitmapImage
				res.BeginInit();
				//设置数据流
				res.StreamSource = ms;
				//结束初始化
				res.EndInit();
			}
			catch (Exception)
			{
			}

			return res;
		}
	}
}
