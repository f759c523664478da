/*
 * Shows the give-sale-item form inside a window whose DataContext is a ModifySaleItemViewModel. On
 * load it passes that model's current Item to GiveSaleItemViewModel.LoadMethod, then focuses
 * itself so that Return, caught in the preview handler, runs OKCmd.
 */
using K.CashierModule.ViewModels;
using K.CashierModule.ViewModels.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views
{
    /// <summary>
    /// GiveSaleItemView.xaml 的交互逻辑
    /// </summary>
    public partial class GiveSaleItemView : UserControl
    {
        public GiveSaleItemView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (DataContext is GiveSaleItemViewModel viewModel)
                {
                    viewModel.OKCmd.Execute();
                }
                // Return is marked handled even without a view model, so no later handler acts on
                // it.
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (Window.GetWindow(this)?.DataContext is ModifySaleItemViewModel viewModel)
            {
                if(DataContext is GiveSaleItemViewModel giveSaleItemViewModel)
                {
                    giveSaleItemViewModel.LoadMethod(viewModel.ModifySaleItemModel.Item);
                }
            }
            // Focus returns false on an element that is not focusable, so Focusable is set first.
            Focusable = true;
            Focus();
        }
    }
}
