/*
 * Code-behind for the delete-sale-item panel. On load it passes the sale item from the owning
 * window's ModifySaleItemViewModel to this view's DeleteSaleItemViewModel. It then takes keyboard
 * focus so that Return runs the delete command. Unloading calls UnLoadData.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows;
using K.CashierModule.ViewModels;
using System.Windows.Input;

namespace K.CashierModule.Views
{
    [SuppressMessage("Microsoft.Design", "CA1063:Implement IDisposable Correctly")]
    public partial class DeleteSaleItemView : UserControl
    {
        public DeleteSaleItemView()
        {
            InitializeComponent();
            this.Unloaded += (o, e) =>
            {
                var vm = this.DataContext as DeleteSaleItemViewModel;
                if (vm != null)
                {
                    vm?.UnLoadData();
                }
            };
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                DeleteSaleItemViewModel vm = this.DataContext as DeleteSaleItemViewModel;
                if (vm != null)
                {
                    vm.DeleteCommand.Execute();
                }
                // Return is marked handled whether or not a view model is present, and
                // base.OnKeyDown still runs.
                e.Handled = true;
            }
            base.OnKeyDown(e);

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // GetWindow returns null before the control is in a window; the null-conditional then
            // skips loading.
            var modifySaleItemViewModel = Window.GetWindow(this)?.DataContext as ViewModels.Dialogs.ModifySaleItemViewModel;
            if (modifySaleItemViewModel != null)
            {
                var vm = this.DataContext as DeleteSaleItemViewModel;
                if (vm != null)
                {
                    vm.LoadData(modifySaleItemViewModel.ModifySaleItemModel.Item);
                }
            }
            // The control must be focusable for Focus to succeed and for OnKeyDown to receive
            // Return.
            Focusable = true;
            Focus();
        }
    }
}
