/*
 * Code-behind for a dialog control; after it loads, its grid is passed to AutoControl.Apply and
 * the control then takes focus.
 */
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs.Take
{
    /// <summary>
    /// DistributionDialog.xaml 的交互逻辑
    /// </summary>
    public partial class DistributionDialog : UserControl
    {
        public DistributionDialog()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            // Focusing the control lets it receive keyboard input once shown.
            this.Focus();
        }
    }
}
