/*
 * Sets up a dialog that, on load, keeps its view model, applies AutoControl to the grid and takes
 * focus. A mouse wheel over the tab list scrolls it sideways, and checking a toggle button
 * recalculates item width and height through the view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;

namespace K.CashierModule.Views.Dialogs;

public partial class PresetItemNewDialog : UserControl
{
    private PresetItemNewDialogViewModel vm;

    public PresetItemNewDialog()
    {
        InitializeComponent();
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        if (DataContext is PresetItemNewDialogViewModel presetItemNewDialogViewModel)
        {
            vm = presetItemNewDialogViewModel;
        }

        AutoControl.Apply(grid);
        Focus();
    }

    private void tabList_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        ScrollViewer childObject = K.Controls.Controls.Helper.ControlsSearchHelper.GetChildObject<ScrollViewer>((ItemsControl)sender);
        // Wheel-up gives a positive Delta, so the offset falls and the list scrolls left. For
        // example, offset 300 with Delta 120 becomes 180.
        childObject?.ScrollToHorizontalOffset(childObject.HorizontalOffset - e.Delta);
    }

    private void ToggleButton_Click(object sender, RoutedEventArgs e)
    {
        // An unset IsChecked counts as false, so only checking the button triggers a
        // recalculation.
        if ((sender as System.Windows.Controls.Primitives.ToggleButton).IsChecked.GetValueOrDefault())
        {
            vm?.CalculateItemWidthHeight();
        }
    }
}
