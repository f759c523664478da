/*
 * Code-behind for a sale-number dialog. It keeps the view model that is found on load, then clears
 * the model's tip text whenever the bound text box changes.
 */
#region Using Directives

using K.CashierModule.ViewModels.CommonDialog.ModifySaleItem;
using System.Windows;
using System.Windows.Controls;

#endregion Using Directives

namespace K.CashierModule.Views.CommonDialog.ModifySaleItem;

public partial class ModifySaleNumberView : UserControl
{
    private ModifySaleNumberViewModel vm;

    public ModifySaleNumberView()
    {
        InitializeComponent();
    }

    private void Self_Loaded(object sender, RoutedEventArgs e)
    {
        // The view model is stored only if the DataContext is a ModifySaleNumberViewModel when the
        // control loads. Otherwise vm stays null and text edits do nothing.
        if (this.DataContext is ModifySaleNumberViewModel vmodelbase)
        {
            vm = vmodelbase;
        }
    }

    private void txt_TextChanged(object sender, TextChangedEventArgs e)
    {
        if (vm != null)
        {

            // If DataModel is null the check fails and nothing happens. A tip that is already
            // empty is not set again.
            if (!string.IsNullOrEmpty(vm.DataModel?.TipTxt))
            {
                vm.DataModel.TipTxt = string.Empty;
            }
        }
    }
}
