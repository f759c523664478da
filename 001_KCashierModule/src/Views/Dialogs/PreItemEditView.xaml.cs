/*
 * Sets up an item-editing panel when it loads and lets a click on the panel's background close the
 * hosting window. Loaded keeps the view model and calls LoadData. Clicks inside any ItemsControl
 * are left alone. The item icon handler passes the clicked element's bound item to
 * DeleteItemCommand.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;

namespace K.CashierModule.Views.Dialogs;

public partial class PreItemEditView : UserControl
{
    /// <summary>
    /// Assigned only when Loaded finds a PreItemEditViewModel as DataContext; until then the
    /// background click handler does nothing.
    /// </summary>
    private PreItemEditViewModel vm;

    public PreItemEditView()
    {
        InitializeComponent();
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        AutoControl.Apply(grid);
        if (DataContext is not PreItemEditViewModel viewModel)
        {
            return;
        }

        vm = viewModel;
        viewModel.LoadData();
    }

    private void grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        try
        {
            // The window closes only when the click did not land inside an ItemsControl, so clicks
            // on list entries do not dismiss it. Any exception raised here is swallowed, and the
            // click then has no effect.
            if (vm != null && !GetElementFromPoint<ItemsControl>((UIElement)sender, e.GetPosition((UIElement)sender)))
            {
                Window.GetWindow(this).Close();
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Walks up the visual tree from the hit element and returns true on the first ancestor of type
    /// T. It stops with false on reaching the element the search started from. A Run is not a
    /// UIElement, so a hit on text inside a TextBlock starts from the Run's parent instead.
    /// </summary>
    private bool GetElementFromPoint<T>(UIElement itemsControl, Point point)
    {
        UIElement uIElement = itemsControl.InputHitTest(point) as UIElement;
        if (uIElement == null && itemsControl.InputHitTest(point) is Run { Parent: UIElement parent })
        {
            uIElement = parent;
        }

        while (uIElement != null)
        {
            if (uIElement == itemsControl)
            {
                return false;
            }

            if (uIElement is T)
            {
                return true;
            }

            uIElement = (UIElement)VisualTreeHelper.GetParent(uIElement);
        }

        return false;
    }

    private void itemicon_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        vm.logger.Debug("item_PreviewMouseLeftButtonUp");
        if (sender is FrameworkElement frameworkElement)
        {
            vm.DeleteItemCommand.Execute(frameworkElement.DataContext);
        }
    }
}
