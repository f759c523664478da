/*
 * Runs a search dialog for preset items: text in txt is queried through the view model and the
 * results appear in one of two paged lists. SelectQueryType "0" uses the item list listpage, and
 * "1" uses the class list listClsPage. Loaded keeps the view model, sizes the right pane from the
 * screen ratio and registers quick-key operations, which OnPreviewKeyDown dispatches by this type
 * and key code. setState switches between input mode (on-screen keyboard) and the result panes.
 * The Up/Down operations move the IsSelect row through SelectCommand and turn pages to keep it in
 * view.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Definition;
using K.Model;

namespace K.CashierModule.Views.Dialogs;

public partial class PresetItemDialog : UserControl
{
    /// <summary>
    /// Set only when Loaded finds the matching view model, which is why most handlers reach it
    /// through ?.
    /// </summary>
    private PresetItemDialogViewModel vm;

    public PresetItemDialog()
    {
        InitializeComponent();
    }

    protected override void OnPreviewKeyDown(KeyEventArgs e)
    {
        // A key pressed with Alt arrives as Key.System with the real key in SystemKey. Taking
        // SystemKey lets Alt shortcuts match their registered key.
        Key key = ((e.Key == Key.System) ? e.SystemKey : e.Key);
        // Exec runs the operation registered for this dialog type and key code. A true result
        // marks the event handled, which stops it tunnelling on to the focused child.
        if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(key)))
        {
            e.Handled = true;
        }

        base.OnPreviewKeyDown(e);
    }

    private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
    {
    }

    private void txt_TextChanged(object sender, TextChangedEventArgs e)
    {
        // The clear icon is shown only while there is text to clear.
        if (string.IsNullOrEmpty(txt.Text))
        {
            canvasQuerryClose.Visibility = Visibility.Hidden;
        }
        else
        {
            canvasQuerryClose.Visibility = Visibility.Visible;
        }

        // Typing while the keyboard is collapsed calls setState, which reopens the keyboard if
        // enabled and hides the result panes, putting the dialog back into input mode.
        if (keyboard.Visibility == Visibility.Collapsed)
        {
            setState();
        }
    }

    private void txt_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        if (keyboard.Visibility == Visibility.Collapsed)
        {
            setState();
        }
    }

    private void imageClear_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        // Emptying the text raises txt_TextChanged, which hides the clear icon again.
        txt.Text = "";
    }

    private void keyboardbg_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        // The keyboard icon acts as a toggle between input mode and the result panes.
        setState();
    }

    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
        AutoControl.Apply(grid);
        if (DataContext is PresetItemDialogViewModel presetItemDialogViewModel)
        {
            vm = presetItemDialogViewModel;
            vm.IsQueryStock = false;
            double primaryScreenWidth = SystemParameters.PrimaryScreenWidth;
            double primaryScreenHeight = SystemParameters.PrimaryScreenHeight;
            // For example, 1920×1080 gives 1.777…, inside the band, so the pane is 660 wide with
            // items 230 wide. 1024×768 gives 1.333, so the sizes are 480 and 145.
            double num = primaryScreenWidth / primaryScreenHeight;
            if (num > 1.77 && num < 1.79)
            {
                rightGrid.Width = new GridLength(660.0);
                presetItemDialogViewModel.PresetItemDialogModel.ItemWidth = 230.0;
            }
            else
            {
                rightGrid.Width = new GridLength(480.0);
                presetItemDialogViewModel.PresetItemDialogModel.ItemWidth = 145.0;
            }

            // Quick-key operations are registered before txt takes focus, so keys pressed right
            // after opening already dispatch.
            loadAction();
            txt.Focus();
        }

        // The handler is attached in Loaded, so selection changes raised before the control loads
        // do not reset the panes.
        comboxItemCls.SelectionChanged += ComboxItemCls_SelectionChanged;
    }

    private void ComboxItemCls_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // A null selection leaves the panes as they are.
        if (comboxItemCls.SelectedValue == null)
        {
            return;
        }

        // Each switch clears the other mode's results, so Up/Down, Query and setState only find
        // rows in the active list. Mode "0" narrows the list to one column, and the class mode
        // widens it to two.
        if (vm?.PresetItemDialogModel.SelectQueryType == "0")
        {
            Grid.SetColumnSpan(gridList, 1);
            vm.PresetItemDialogModel.ClsItems.Clear();
            gridClsList.Visibility = Visibility.Collapsed;
            listpage.Visibility = Visibility.Visible;
        }
        else
        {
            Grid.SetColumnSpan(gridList, 2);
            vm.PresetItemDialogModel.Item = null;
            vm.PresetItemDialogModel.Items.Clear();
            listpage.Visibility = Visibility.Collapsed;
            gridClsList.Visibility = Visibility.Visible;
        }

        // On a mode change the keyboard is reopened if enabled, and the list and details are
        // hidden until the next query.
        if (vm?.IsOpenVirtualKeyboard ?? false)
        {
            keyboard.Visibility = Visibility.Visible;
            keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
        }

        gridList.Visibility = Visibility.Hidden;
        itemdetail.Visibility = Visibility.Collapsed;
        // Clearing the text raises txt_TextChanged, which hides the clear icon.
        txt.Text = "";
        txt.Focus();
        txt.SelectAll();
    }

    private void loadAction()
    {
        // The handlers called here ignore sender and arguments, so passing null is enough.
        QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PresetItemDialog_Close, delegate { closebtn_Click(null, null); });
        QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PresetItemDialog_Ok, delegate { Query(); });
        // The keyboard is collapsed first, so setState always takes its input-mode branch, unlike
        // the icon toggle.
        QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PresetItemDialog_SetViewState, delegate
        {
            keyboard.Visibility = Visibility.Collapsed;
            setState();
        });
        QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PresetItemDialog_Stock, delegate { stockbtn_Click(null, null); });
        // Works on whichever list SelectQueryType makes active, using that list's pager and row
        // count.
        QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PresetItemDialog_Up, delegate
        {
            if (vm != null)
            {
                int rowIndex = GetCurSelectRowIndex();
                ListViewPage listViewPage = listpage;
                int rowCount = vm.PresetItemDialogModel.Items.Count;
                if (vm.PresetItemDialogModel.SelectQueryType == "1")
                {
                    listViewPage = listClsPage;
                    rowCount = vm.PresetItemDialogModel.ClsItems.Count;
                }

                // Example with PageSize 10 on page 2: a selected row 13 gives pageIndex 1 and
                // moves to 12. From row 10 it moves to 9, whose page 0 is before pageIndex, so the
                // pager flips back.
                int pageIndex = rowIndex / listViewPage.PageSize;
                // Moves up only when a row above exists or the user has paged away from the
                // selected row; with nothing selected, rowIndex is -1 and pageIndex is 0.
                if (rowIndex > 0 || pageIndex + 1 != listViewPage.CurPage)
                {
                    if (pageIndex + 1 != listViewPage.CurPage)
                    {
                        pageIndex = listViewPage.CurPage - 1;
                        // When the user has paged away, the last row of the visible page is
                        // chosen. With PageSize 10, CurPage 3 and 25 rows, 29 is clamped to 24.
                        rowIndex = listViewPage.CurPage * listViewPage.PageSize - 1;
                        if (rowIndex >= rowCount)
                        {
                            rowIndex = rowCount - 1;
                        }
                    }
                    else
                    {
                        rowIndex--;
                    }

                    object parameter = ((vm.PresetItemDialogModel.SelectQueryType == "0") ? vm.PresetItemDialogModel.Items[rowIndex] : vm.PresetItemDialogModel.ClsItems[rowIndex]);
                    vm.SelectCommand.Execute(parameter);
                    // The pager turns back only when the new row fell onto an earlier page than
                    // the one computed above.
                    if (rowIndex / listViewPage.PageSize < pageIndex)
                    {
                        listViewPage.UpAction();
                    }
                }
            }

            Focus();
        });
        QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PresetItemDialog_Down, delegate
        {
            if (vm != null)
            {
                int rowIndex = GetCurSelectRowIndex();
                ListViewPage listViewPage = listpage;
                int rowCount = vm.PresetItemDialogModel.Items.Count;
                if (vm.PresetItemDialogModel.SelectQueryType == "1")
                {
                    listViewPage = listClsPage;
                    rowCount = vm.PresetItemDialogModel.ClsItems.Count;
                }

                int pageIndex = rowIndex / listViewPage.PageSize;
                // Moves only when a following row exists. With nothing selected, rowIndex is -1
                // and integer division gives pageIndex 0, so on page 1 the first row is chosen.
                if (rowIndex + 1 < rowCount)
                {
                    if (pageIndex + 1 != listViewPage.CurPage)
                    {
                        pageIndex = listViewPage.CurPage - 1;
                        // When the user has paged away, the first row of the visible page is
                        // chosen. For example, CurPage 3 with PageSize 10 gives 20.
                        rowIndex = pageIndex * listViewPage.PageSize;
                    }
                    else
                    {
                        rowIndex++;
                    }

                    object parameter = ((vm.PresetItemDialogModel.SelectQueryType == "0") ? vm.PresetItemDialogModel.Items[rowIndex] : vm.PresetItemDialogModel.ClsItems[rowIndex]);
                    vm.SelectCommand.Execute(parameter);
                    // Crossing a page boundary, such as row 9 to row 10 with PageSize 10, turns
                    // the pager forward.
                    if (rowIndex / listViewPage.PageSize > pageIndex)
                    {
                        listViewPage.DownAction();
                    }
                }
            }

            Focus();
        });
    }

    /// <summary>
    /// Returns the index of the first IsSelect row in the active list, or -1 when none is selected.
    /// </summary>
    private int GetCurSelectRowIndex()
    {
        int result = -1;
        if (vm.PresetItemDialogModel.SelectQueryType == "0")
        {
            for (int i = 0; i < vm.PresetItemDialogModel.Items.Count; i++)
            {
                if (vm.PresetItemDialogModel.Items[i].IsSelect)
                {
                    result = i;
                    break;
                }
            }
        }
        else
        {
            for (int j = 0; j < vm.PresetItemDialogModel.ClsItems.Count; j++)
            {
                if (vm.PresetItemDialogModel.ClsItems[j].IsSelect)
                {
                    result = j;
                    break;
                }
            }
        }

        return result;
    }

    private void Query()
    {
        // When results exist, the keyboard is closed and the whole text is selected, Ok adds the
        // selected item instead of searching again. Query ends with SelectAll, so pressing Ok
        // twice without editing searches and then adds.
        if ((vm.PresetItemDialogModel.SelectQueryType == "0" && vm?.PresetItemDialogModel.Items.Count > 0) || (vm.PresetItemDialogModel.SelectQueryType == "1" && vm?.PresetItemDialogModel.ClsItems.Count > 0))
        {
            if (keyboard.Visibility == Visibility.Collapsed && txt.SelectionLength == txt.Text.Length)
            {
                vm?.ItemAddPreCommand.Execute();
                return;
            }
        }

        // Otherwise a non-empty search text runs a new query and rebinds the active pager to its
        // refreshed collection.
        if (!string.IsNullOrEmpty(vm?.PresetItemDialogModel?.Txt))
        {
            vm?.QueryItemCommand.Execute();
            bool flag = true;
            if (vm.PresetItemDialogModel.SelectQueryType == "0")
            {
                listpage.ItemsSource = vm.PresetItemDialogModel.Items;
                flag = vm.PresetItemDialogModel.Items != null && vm.PresetItemDialogModel.Items.Count > 0;
            }
            else
            {
                listClsPage.ItemsSource = vm.PresetItemDialogModel.ClsItems;
                flag = vm.PresetItemDialogModel.ClsItems != null && vm.PresetItemDialogModel.ClsItems.Count > 0;
            }

            // With results, the list is shown, plus item details in mode "0" when a current Item
            // exists. With none, only the message is shown.
            if (flag)
            {
                gridList.Visibility = Visibility.Visible;
                if (vm?.PresetItemDialogModel.SelectQueryType == "0")
                {
                    if (vm?.PresetItemDialogModel.Item != null)
                    {
                        itemdetail.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    itemdetail.Visibility = Visibility.Collapsed;
                }

                message.Visibility = Visibility.Collapsed;
            }
            else
            {
                gridList.Visibility = Visibility.Hidden;
                itemdetail.Visibility = Visibility.Collapsed;
                message.Visibility = Visibility.Visible;
            }

            // After a search the dialog leaves input mode: keyboard collapsed and its icon set to
            // the up state.
            keyboard.Visibility = Visibility.Collapsed;
            keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
        }

        // Selecting the text lets new typing replace it and arms the add path at the top of Query.
        txt.Focus();
        txt.SelectAll();
    }

    private void preAddBtn_Click(object sender, RoutedEventArgs e)
    {
        vm?.ItemAddPreCommand.Execute();
    }

    private void item_MouseDown(object sender, MouseButtonEventArgs e)
    {
        // The row's DataContext is its bound entry, which SelectCommand receives as the item to
        // select.
        if (e.Source is FrameworkElement { DataContext: var dataContext })
        {
            vm?.SelectCommand.Execute(dataContext);
        }
    }

    private void closebtn_Click(object sender, RoutedEventArgs e)
    {
        vm?.CloseCommand.Execute();
    }

    private void stockbtn_Click(object sender, RoutedEventArgs e)
    {
        vm?.QueryStockCommand.Execute();
    }

    private void stockbtn_TextChangeEvent(object sender, EventArgs e)
    {
        // The stock button appears only when the current item's Msg contains the localized
        // check-stock text; then the unit column takes the remaining width. Otherwise the stock
        // text is shown and the unit column shrinks to zero.
        if (vm.PresetItemDialogModel.Item != null && vm.PresetItemDialogModel.Item.Msg.Contains(K.Controls.Properties.Lang.bt_check_stock))
        {
            stockbtn.Visibility = Visibility.Visible;
            stocktb.Visibility = Visibility.Collapsed;
            unitColumn.Width = new GridLength(1.0, GridUnitType.Star);
            vm.PresetItemDialogModel.ShowUnit = true;
        }
        else
        {
            stockbtn.Visibility = Visibility.Hidden;
            stocktb.Visibility = Visibility.Visible;
            unitColumn.Width = new GridLength(0.0);
            vm.PresetItemDialogModel.ShowUnit = false;
        }
    }

    /// <summary>
    /// Toggles the dialog between result mode and input mode. The first branch closes the keyboard
    /// and restores the list and details. The second opens the keyboard when enabled and hides the
    /// panes with Hidden, which keeps their layout space.
    /// </summary>
    private void setState()
    {
        if (keyboard.Visibility == Visibility.Visible)
        {
            keyboard.Visibility = Visibility.Collapsed;
            keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
            // The list returns only if either collection has rows, so an empty search keeps it
            // hidden.
            if (vm?.PresetItemDialogModel.Items.Count > 0 || vm?.PresetItemDialogModel.ClsItems.Count > 0)
            {
                gridList.Visibility = Visibility.Visible;
            }

            if (vm?.PresetItemDialogModel.SelectQueryType == "0")
            {
                if (vm?.PresetItemDialogModel.Item != null)
                {
                    itemdetail.Visibility = Visibility.Visible;
                }
            }
            else
            {
                itemdetail.Visibility = Visibility.Collapsed;
            }

            return;
        }

        if (vm?.IsOpenVirtualKeyboard ?? false)
        {
            keyboard.Visibility = Visibility.Visible;
            keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
        }

        if (vm?.PresetItemDialogModel.Items.Count > 0 || vm?.PresetItemDialogModel.ClsItems.Count > 0)
        {
            gridList.Visibility = Visibility.Hidden;
        }

        if (vm?.PresetItemDialogModel.SelectQueryType == "0")
        {
            if (vm?.PresetItemDialogModel.Item != null)
            {
                itemdetail.Visibility = Visibility.Hidden;
            }
        }
        else
        {
            itemdetail.Visibility = Visibility.Collapsed;
        }
    }

    private void item_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
    {
        if (e.Source is FrameworkElement { DataContext: var dataContext })
        {
            vm?.SelectCommand.Execute(dataContext);
        }
    }

    private void btnOpCls_Click(object sender, RoutedEventArgs e)
    {
        // A button on a class row selects that row and adds it in one click.
        vm?.SelectCommand.Execute((sender as FrameworkElement).DataContext);
        vm?.ItemAddPreCommand.Execute();
    }

    private void comboxItemCls_DropDownClosed(object sender, EventArgs e)
    {
        // Focus returns to the search box with its text selected once the class drop-down closes.
        txt.Focus();
        txt.SelectAll();
    }
}
