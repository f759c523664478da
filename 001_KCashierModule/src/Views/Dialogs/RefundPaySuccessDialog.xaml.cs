/*
 * Code-behind for a refund-success dialog control that hands its XAML-named grid to
 * AutoControl.Apply once the control raises Loaded.
 */
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// RefundPaySuccessDialog.xaml 的交互逻辑
    /// </summary>
    public partial class RefundPaySuccessDialog : UserControl
    {
        public RefundPaySuccessDialog()
        {
            // Builds the XAML content, including the grid field that the Loaded handler passes on.
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
        }
    }
}
