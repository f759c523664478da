/*
 * Code-behind for the scan settings view. When loaded it calls grid.Apply, then runs LoadCmd only
 * if the DataContext is a Setting_ScanViewModel.
 */
using K.Controls.Controls;
using K.CashierModule.ViewModels.Dialogs.SettingView;
using System.IO.Ports;
using System.Windows.Controls;
using System.Windows;

namespace K.CashierModule.Views.Dialogs.SettingView
{
    public partial class Setting_ScanView : UserControl
    {
        public Setting_ScanView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            grid.Apply();
            (this.DataContext as Setting_ScanViewModel)?.LoadCmd.Execute();
        }
    }
}
