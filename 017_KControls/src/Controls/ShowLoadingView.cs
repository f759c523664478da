/*
 * At most one loading window exists at a time, held in a static field: a borderless,
 * semi-transparent window that shows a message. All work runs on the application's dispatcher,
 * inline when already on that thread or when there is no application. ShowLoading closes any
 * earlier window before opening a new one. HideLoading and CloseCloading both close the window and
 * clear IsLoading.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace K.Controls.Controls
{
    /// <summary>
    /// 加载提示窗（同一时间只有一个）
    /// </summary>
    public static class ShowLoadingView
    {
        private static Window window;

        /// <summary>
        /// 是否正在显示
        /// </summary>
        public static bool IsLoading { get; private set; }

        /// <summary>
        /// 显示加载提示
        /// </summary>
        /// <param name="owner">所属窗口</param>
        /// <param name="msg">提示文字</param>
        public static void ShowLoading(Window owner, string msg)
        {
            Invoke(() =>
            {
                // Closing the earlier window first keeps a single window and stops earlier ones
                // from staying open.
                CloseCloading();
                window = new Window
                {
                    WindowStyle = WindowStyle.None,
                    AllowsTransparency = true,
                    Background = new SolidColorBrush(Color.FromArgb(0xCC, 0x20, 0x20, 0x20)),
                    ShowInTaskbar = false,
                    SizeToContent = SizeToContent.WidthAndHeight,
                    ResizeMode = ResizeMode.NoResize,
                    WindowStartupLocation = owner != null && owner.IsVisible ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen,
                    Content = new TextBlock
                    {
                        Text = msg,
                        FontSize = 24,
                        Foreground = Brushes.White,
                        Margin = new Thickness(40, 24, 40, 24)
                    }
                };
                if (owner != null && owner.IsVisible)
                {
                    // The owner is assigned under the same condition as CenterOwner.
                    window.Owner = owner;
                }
                IsLoading = true;
                // Show returns at once, so the caller keeps running while the window is displayed.
                window.Show();
            });
        }

        /// <summary>
        /// 关闭加载提示
        /// </summary>
        public static void CloseCloading()
        {
            Invoke(() =>
            {
                window?.Close();
                window = null;
                IsLoading = false;
            });
        }

        /// <summary>
        /// 隐藏加载提示
        /// </summary>
        /// <param name="owner">所属窗口</param>
        public static void HideLoading(Window owner)
        {
            // The owner argument is not used; this is the same as CloseCloading.
            CloseCloading();
        }

        private static void Invoke(Action action)
        {
            var dispatcher = Application.Current?.Dispatcher;
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                // Invoke blocks the calling thread until the action finishes on the UI thread, so
                // IsLoading is up to date when the call returns.
                dispatcher.Invoke(action);
            }
        }
    }
}
