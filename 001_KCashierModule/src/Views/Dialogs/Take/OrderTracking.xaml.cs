/*
 * On load, applies AutoControl to the grid, takes keyboard focus and runs LoadCmd, but only when
 * DataContext is an OrderTrackingViewModel.
 */
using K.Controls.Controls;
using K.Core.Tools;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs.Take
{
    /// <summary>
    /// OrderTracking.xaml 的交互逻辑
    /// </summary>
    public partial class OrderTracking : UserControl
    {
        public OrderTracking()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗口载入事件
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            this.Focus();
            (this.DataContext as ViewModels.Dialogs.Take.OrderTrackingViewModel)?.LoadCmd.Execute();
        }
    }
}
