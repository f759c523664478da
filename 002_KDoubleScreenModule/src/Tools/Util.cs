/*
 * Sizes a WPF element to a fixed 1080-pixel-high frame, picked from the aspect ratio of the
 * primary screen's work area. Objects that are not a FrameworkElement are left untouched.
 */
using K.DoubleScreenModule.ViewModels;
using System.Windows;

namespace K.DoubleScreenModule.Tools
{
    public static class Util
    {
        public static void AutoSize(DependencyObject obj)
        {
            if (obj is FrameworkElement target)
            {
                double width = SystemParameters.WorkArea.Width;
                double height = SystemParameters.WorkArea.Height;
                // For example, a 1920x1080 work area gives 1.777…, which falls in the 16:9 band. A
                // ratio outside all three bands leaves the element's size unchanged.
                double resolution = width / height;
                //双屏 分辨率:16:9 如果可用区域的宽高改变 那么分辨率不一样找最近宽高比例的
                if (resolution > 1.77 && resolution < 1.79)
                {
                    target.Width = 1920;
                    target.Height = 1080;
                }
                //双屏 分辨率:4:3
                else if (resolution > 1.33 && resolution < 1.35)
                {
                    target.Width = 1440;
                    target.Height = 1080;
                }
                //双屏 分辨率:16:10
                else if (resolution == 1.6)
                {
                    target.Width = 1728;
                    target.Height = 1080;
                }
            }
        }
    }
}
