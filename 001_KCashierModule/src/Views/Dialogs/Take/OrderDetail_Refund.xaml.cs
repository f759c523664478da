/*
 * Code-behind for the refund variant of the order detail view; its load handler runs
 * AutoControl.Apply on the grid, then focuses the control.
 */
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs.Take
{
    /// <summary>
    /// OrderDetail_Refund.xaml 的交互逻辑
    /// </summary>
    public partial class OrderDetail_Refund : UserControl
    {
        public OrderDetail_Refund()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            // Focus follows the grid setup.
            this.Focus();
        }
    }
}
