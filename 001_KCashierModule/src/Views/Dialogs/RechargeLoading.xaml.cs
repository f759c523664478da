/*
 * Shows a recharge wait screen with no behaviour of its own: on load it only applies AutoControl
 * to its grid, with no focus, hotkeys or view-model work.
 */
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// RechargeLoading.xaml 的交互逻辑
    /// </summary>
    public partial class RechargeLoading : UserControl
    {
        public RechargeLoading()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
        }
    }
}
