/*
 * Shows and hides a single borderless, transparent, always-on-top window in the screen's top-left
 * corner that displays the practice-mode label in red. The window is created the first time it is
 * shown and reused after that. All of the work runs on the application's dispatcher.
 */
using K.Controls.Properties;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace K.Controls.Controls.Helper
{
    /// <summary>
    /// 练习模式的提示窗（置顶、不抢焦点）
    /// </summary>
    public class PracticeWinHelper
    {
        private static PracticeWinHelper instance;
        private Window window;

        /// <summary>
        /// The instance is created on first access.
        /// </summary>
        public static PracticeWinHelper Instance => instance ?? (instance = new PracticeWinHelper());

        /// <summary>
        /// 显示或隐藏提示窗
        /// </summary>
        /// <param name="visible"></param>
        public void SetWindowVisible(bool visible)
        {
            // Invoke waits for the dispatcher, so a caller on any thread blocks until the window
            // has been shown or hidden. With no current Application, nothing happens.
            Application.Current?.Dispatcher.Invoke(() =>
            {
                if (!visible)
                {
                    // Hiding before the window has ever been created does nothing.
                    window?.Hide();
                    return;
                }
                if (window == null)
                {
                    // ShowActivated false keeps focus in the current window when this one appears.
                    // The label text is read once here, so a later language change does not update
                    // it.
                    window = new Window
                    {
                        WindowStyle = WindowStyle.None,
                        AllowsTransparency = true,
                        Background = Brushes.Transparent,
                        Topmost = true,
                        ShowActivated = false,
                        ShowInTaskbar = false,
                        IsHitTestVisible = false,
                        SizeToContent = SizeToContent.WidthAndHeight,
                        Left = 0,
                        Top = 0,
                        Content = new TextBlock
                        {
                            Text = Lang.label_practice_mode,
                            FontSize = 24,
                            Foreground = Brushes.Red,
                            Margin = new Thickness(10)
                        }
                    };
                }
                window.Show();
            });
        }
    }
}
