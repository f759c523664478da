/*
 * Shows a blocking message box on the WPF UI thread from any thread, owned by a window when one is
 * passed.
 */
using System.Windows;

namespace K.CashierModule.Helpers
{
    /// <summary>
    /// 从任意线程在界面线程上弹出提示
    /// </summary>
    public static class ThreadHelper
    {
        /// <summary>
        /// 在界面线程上弹出提示框并等待关闭
        /// </summary>
        /// <param name="owner">所属窗口（Window），不是窗口时不指定</param>
        /// <param name="iconType">0 失败（错误图标），其它为提示</param>
        /// <param name="title">标题</param>
        /// <param name="message">内容</param>
        /// <param name="buttonText">按钮文字；提示框只有一个确定按钮，用系统文字</param>
        public static void UIShowDialog(object owner, int iconType, string title, string message, string buttonText)
        {
            // An iconType of 0 selects the error icon; any other value, including a negative one,
            // gives the information icon.
            var image = iconType == 0 ? MessageBoxImage.Error : MessageBoxImage.Information;
            // Dispatcher.Invoke waits, so the calling thread stays blocked until the box is
            // closed. When there is no Application, nothing is shown and the call returns at once.
            Application.Current?.Dispatcher.Invoke(() =>
            {
                if (owner is Window window)
                {
                    MessageBox.Show(window, message, title, MessageBoxButton.OK, image);
                }
                else
                {
                    MessageBox.Show(message, title, MessageBoxButton.OK, image);
                }
            });
        }
    }
}
