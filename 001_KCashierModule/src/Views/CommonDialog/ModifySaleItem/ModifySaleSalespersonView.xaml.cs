/*
 * Code-behind for the salesperson dialog. It only loads its XAML and has no handlers of its own.
 */
#region Using Directives

using System.Windows.Controls;

#endregion Using Directives

namespace K.CashierModule.Views.CommonDialog.ModifySaleItem;

public partial class ModifySaleSalespersonView : UserControl
{
    public ModifySaleSalespersonView()
    {
        InitializeComponent();
    }
}
