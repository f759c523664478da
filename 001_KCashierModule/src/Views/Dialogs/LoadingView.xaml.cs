/*
 * Code-behind for a loading dialog that asks its LoadingViewModel to release data whenever the
 * view unloads, and passes the named grid to AutoControl.Apply once loaded.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// LoadingView.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingView : UserControl
    {
        public LoadingView()
        {
            InitializeComponent();

            Unloaded += (o, e) =>
            {
                // The pattern check skips cleanup when DataContext is null or any other type.
                if (this.DataContext is LoadingViewModel model)
                {
                    model.UnLoadData();
                }
            };
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
        }
    }
}
