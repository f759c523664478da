/*
 * Sets an item's discount. On load it takes the item being modified from the hosting window's view
 * model and loads it into its own view model. It then gives that view model an action that focuses
 * the discount box and selects its text, and runs the action once.
 */
using K.CashierModule.ViewModels;
using K.CashierModule.ViewModels.Dialogs;
using System;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views
{
    /// <summary>
    /// ModifySaleItemDisView.xaml 的交互逻辑：商品折扣（百分数）
    /// </summary>
    public partial class ModifySaleItemDisView : UserControl
    {
        public ModifySaleItemDisView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Nothing is loaded unless the window's data context is that view model and this
            // view's context is its own view model.
            ModifySaleItemViewModel viewModel = (Window.GetWindow(this)?.DataContext) as ModifySaleItemViewModel;
            if (viewModel != null && this.DataContext is ModifySaleItemDisViewModel vm)
            {
                vm.LoadData(viewModel.ModifySaleItemModel.Item);
                vm.FocusAction = new Action(() => { DisTxt.Focus(); DisTxt.SelectAll(); });
                vm.FocusAction();
            }
        }
    }
}
