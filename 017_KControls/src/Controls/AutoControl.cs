using System;
using System.Windows;
using System.Windows.Media;

namespace K.Controls.Controls
{
    /// <summary>
    /// 分辨率适配：界面按 1920x1080 设计，其它分辨率按比例缩放
    /// </summary>
    public static class AutoControl
    {
        /// <summary>
        /// 设计宽度
        /// </summary>
        private const double DesignWidth = 1920;

        /// <summary>
        /// 设计高度
        /// </summary>
        private const double DesignHeight = 1080;

        /// <summary>
        /// 是否 1920x1080
        /// </summary>
        public static bool Is1920x1080()
        {
            return Math.Abs(SystemParameters.PrimaryScreenWidth - DesignWidth) < 1 && Math.Abs(SystemParameters.PrimaryScreenHeight - DesignHeight) < 1;
        }

        /// <summary>
        /// 缩放比例（屏幕对设计尺寸）
        /// </summary>
        private static double Scale()
        {
            var width = SystemParameters.PrimaryScreenWidth;
            var height = SystemParameters.PrimaryScreenHeight;
            if (width <= 0 || height <= 0)
            {
                return 1;
            }
            return Math.Min(width / DesignWidth, height / DesignHeight);
        }

        /// <summary>
        /// 细线倍率：缩放后为保持线宽需放大的倍数
        /// </summary>
        public static double Calc()
        {
            var scale = Scale();
            return scale <= 0 ? 1 : 1 / scale;
        }

        /// <summary>
        /// 按屏幕缩放界面
        /// </summary>
        /// <param name="element">界面根元素</param>
        public static void Apply(this FrameworkElement element)
        {
            if (element == null || Is1920x1080())
            {
                return;
            }
            var scale = Scale();
            element.LayoutTransform = new ScaleTransform(scale, scale);
        }
    }
}
