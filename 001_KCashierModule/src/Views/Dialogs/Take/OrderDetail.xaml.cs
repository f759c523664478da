/*
 * Code-behind for an order detail view that, once loaded, runs AutoControl.Apply over its grid and
 * takes keyboard focus.
 */
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs.Take
{
    /// <summary>
    /// OrderDetail.xaml 的交互逻辑
    /// </summary>
    public partial class OrderDetail : UserControl
    {
        public OrderDetail()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            // Focus is set only after the grid setup.
            this.Focus();
        }
    }
}
