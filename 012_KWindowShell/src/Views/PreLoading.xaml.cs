/*
 * Runs the splash window shown while the shell starts. Its media loops by rewinding whenever
 * playback ends. When the window closes, it stops taking focus and then activates the
 * application's main window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace K.WindowShell.Views
{
    /// <summary>
    /// PreLoading.xaml 的交互逻辑
    /// </summary>
    public partial class PreLoading : Window
    {

        public PreLoading()
        {
            InitializeComponent();
            // The Closed handler is attached here, so closing the splash from anywhere hands focus
            // back to the main window.
            this.Closed += this.PreloadingWindow_Closed;
        }

        private void mPre_MediaEnded(object sender, RoutedEventArgs e)
        {
            var me = (MediaElement)sender;
            // Moving back to one millisecond past the start restarts playback without rebuilding the media.
            me.Position = TimeSpan.FromMilliseconds(1);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Focusable = true;
        }

        private void PreloadingWindow_Closed(object sender, EventArgs e)
        {
            // Invoke at ApplicationIdle runs the block only after pending higher-priority
            // dispatcher work, so the main window is activated once the splash's close has been
            // processed.
            this.Dispatcher.Invoke(() =>
            {
                this.Focusable = false;
                Application.Current.MainWindow?.Activate();
            }, DispatcherPriority.ApplicationIdle);
        }
    }
}
