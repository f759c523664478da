using System.Windows;
using System.Windows.Media;

namespace K.CashierModule.Helpers
{
    /// <summary>
    /// 显示相关：取控件所在显示器的 DPI
    /// </summary>
    public class ColorHelper
    {
        /// <summary>
        /// 控件所在显示器的 DPI（96 为 100% 缩放）
        /// </summary>
        public static Dpi GetDpiFromVisual(Visual visual)
        {
            DpiScale scale = VisualTreeHelper.GetDpi(visual);
            return new Dpi(scale.PixelsPerInchX, scale.PixelsPerInchY);
        }
    }

    /// <summary>
    /// 水平、垂直 DPI
    /// </summary>
    public struct Dpi
    {
        public Dpi(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }
    }
}
