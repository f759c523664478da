/*
 * Captures quick key bindings: navigation keys are blocked, and each other press is resolved to
 * its real key and offered to the view model. The view model reports whether it consumed the key.
 * On load the view sizes the first template page to the available width, loads data, then takes
 * focus so presses arrive here.
 */
using K.CashierModule.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views
{
    /// <summary>
    /// PosQuickKeyView.xaml 的交互逻辑
    /// </summary>
    public partial class PosQuickKeyView : UserControl
    {
        private PosQuickKeyViewModel vm;
        public PosQuickKeyView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Marked handled so navigation keys cannot move focus or scroll while keys are being
            // captured.
            if (e.Key == Key.Tab
                || e.Key == Key.Prior
                || e.Key == Key.Next
                || e.Key == Key.Up
                || e.Key == Key.Down
                || e.Key == Key.Home
                || e.Key == Key.End
                || e.Key == Key.Right
                || e.Key == Key.Left)
            {
                e.Handled = true;
            }

            // Alt combinations arrive as Key.System and IME input as Key.ImeProcessed, so the real
            // key comes from SystemKey or ImeProcessedKey.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            key = e.Key == Key.ImeProcessed ? e.ImeProcessedKey : key;

            if (vm != null && vm.UpdateQuickKey(key))
            {
                e.Handled = true;
            }
        }

        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is PosQuickKeyViewModel vm)
            {
                this.vm = vm;
                vm.DataModel.FirstTempPageCount = CalcTempListCount();
                vm.LoadData(true);

                this.Focusable = true;
                this.Focus();
            }
        }

        /// <summary>
        /// 是否是大屏16:9
        /// </summary>
        private bool IsBigPixel()
        {
            bool res = false;
            // 1920x1080 gives 1.777, inside the window; 1280x1024 gives 1.25 and returns false.
            double pixelRatio = SystemParameters.PrimaryScreenWidth / SystemParameters.PrimaryScreenHeight;
            if (pixelRatio > 1.77 && pixelRatio < 1.79)
            {
                res = true;
            }
            return res;
        }

        /// <summary>
        /// 计算快捷组合键的个数，最小为1，最大为4
        /// </summary>
        private int CalcTempListCount()
        {
            // Width left after the description, its margins and the fixed 312 and 80 is divided by
            // 235 and truncated: 1400 - 100 - 20 - 312 - 80 = 888, and 888 / 235 = 3.78 gives 3.
            int res = (int)((dpTempList.ActualWidth - tbTempListDesc.ActualWidth - tbTempListDesc.Margin.Left - tbTempListDesc.Margin.Right - 312 - 80) / 235d);
            if (res <= 1)
            {
                res = 1;
            }
            if (res > 4)
            {
                res = 4;
            }
            return res;

        }

        private void ScrollViewer_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            // Handling this stops the window from bouncing when a touch scroll hits its end.
            e.Handled = true;
        }
    }
}
