/*
 * Code-behind for the order discount dialog. On load it stores the view model and asks it to load
 * its data. Each later edit of the amount text clears the tip and withdraws confirmation.
 */
#region Using Directives

using K.CashierModule.ViewModels.CommonDialog.ModifySaleItem;
using System.Windows;
using System.Windows.Controls;

#endregion Using Directives

namespace K.CashierModule.Views.CommonDialog.ModifySaleItem;

public partial class ModifySaleOrderDiscountView : UserControl
{
    private ModifySaleOrderDiscountViewModel vm;

    public ModifySaleOrderDiscountView()
    {
        InitializeComponent();
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        // LoadData runs only when the DataContext has the expected type, and only after vm is set,
        // so later edits can reach the same model.
        if (this.DataContext is ModifySaleOrderDiscountViewModel vmodelbase)
        {
            vm = vmodelbase;

            vmodelbase.LoadData();
        }
    }

    private void txtamt_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (vm != null)
        {
            // Every amount edit resets both flags. This file never sets CanComfirm back to true.
            vm.DataModel.TipTxt = string.Empty;
            vm.DataModel.CanComfirm = false;
        }
    }
}
