/*
 * Code-behind for a share settings dialog. On load it applies AutoControl to the grid, caches and
 * loads a ShareSettingViewModel from DataContext, and focuses the grid. Escape or a button closes
 * the hosting window, and pressing the grid or a Run triggers UploadShareSettingCommand.
 */
using K.CashierModule.ViewModels;
using K.Controls.Controls;
using K.Controls.Properties;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.CashierModule.Models;
using Mapster;

namespace K.CashierModule.Views
{
    /// <summary>
    /// Interaction logic for ShareSettingView.xaml
    /// </summary>
    public partial class ShareSettingView : UserControl
    {
        /// <summary>
        /// Null until this_Loaded finds a ShareSettingViewModel; the mouse handlers use ?. so they
        /// do nothing before then.
        /// </summary>
        private ShareSettingViewModel vm;
        public ShareSettingView()
        {
            InitializeComponent();
        }

        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);

            if (this.DataContext is ShareSettingViewModel)
            {
                this.vm = this.DataContext as ShareSettingViewModel;
                (this.DataContext as ShareSettingViewModel).LoadData();
                this.grid.Focus();
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Escape closes the containing window, if there is one, and is marked handled; other
            // keys go on to the base handler.
            if (e.Key == Key.Escape)
            {
                Window.GetWindow(this)?.Close();
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }

        private void Grid_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.vm?.UploadShareSettingCommand.Execute();
        }

        private void Run_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.vm?.UploadShareSettingCommand.Execute();
        }
    }
}
