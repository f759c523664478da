/*
 * Runs the code-behind of a takeaway order dialog, passing keyboard shortcuts, clicks and text
 * edits to the bound TakeOrderDialogViewModel (held in vm) and adjusting layout that the bindings
 * do not cover. UserControl_Loaded captures the view model, then LoadAction registers refresh,
 * enter, up and down actions with QuickKeyManager, which OnPreviewKeyDown then dispatches by key
 * code. Most handlers do the same thing: check the required state and platform entries, move the
 * single IsSelectItem flag onto the order that was clicked, then run a view-model command or
 * NewRefreshOrderEx. Column widths and the auto-print toggle are saved through ConfigHelper, and
 * column widths are written only after isLoad is set.
 */
using K.CashierModule.Models.Dialogs.Take;
using K.Model.Responses;
using K.CashierModule.ViewModels.Dialogs.Take;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Core.Definition;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Threading;

namespace K.CashierModule.Views.Dialogs.Take
{
    /// <summary>
    /// TakeOrderDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TakeOrderDialog
    {
        #region 变量
        /// <summary>
        /// 目标
        /// </summary>
        TakeOrderDialogViewModel vm;

        //页面是否加载完成
        bool isLoad = false;
        #endregion

        #region 构造函数

        /// <summary>
        /// 初始化<see cref="TakeOrderDialog"/>的新实例。
        /// </summary>
        public TakeOrderDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Escape closes the host window, but the key still goes to the shortcut table afterwards.
        /// The event is marked handled only when QuickKeyManager reports that an action for this
        /// dialog type ran.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Window.GetWindow(this)?.Close();
            }

            // While an IME is composing, WPF reports Key.ImeProcessed and puts the real key in
            // ImeProcessedKey. Using that value lets shortcuts still match when the IME is active.
            var key = e.Key == Key.ImeProcessed ? e.ImeProcessedKey : e.Key;
            if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(key), null))
            {
                e.Handled = true;
            }

            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The view model is taken from DataContext here, not in the constructor. If
            // DataContext is not a TakeOrderDialogViewModel, vm stays null and isLoad stays false,
            // so the vm-guarded handlers do nothing and column widths are never saved.
            AutoControl.Apply(grid);
            if (DataContext is TakeOrderDialogViewModel viewModel)
            {
                this.vm = viewModel;
                takeawayName.Focus();
                isLoad = true;
                if (AutoControl.Is1920x1080())
                {
                    spgoodno.Visibility = Visibility.Visible;
                    smallspgoodno.Visibility = Visibility.Collapsed;
                }
            }
            // Runs even when no view model was found. Each registered action checks vm itself.
            LoadAction();
        }

        /// <summary>
        /// 页面渲染
        /// </summary>
        private void LoadAction()
        {
            // Each shortcut action reads the current vm when it runs, so the order list it sees is
            // the one loaded at that moment.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.TakeOrderDialog_Refresh, () =>
            {
                if (vm is not null)
                {
                    FindOrder();
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.TakeOrderDialog_Enter, () =>
            {
                // There are two outcomes. If the selected order has Status "3" and both search
                // boxes are empty, the order's first operation (Oper[0]) runs. Otherwise, if
                // either box holds text, Enter runs a search. An order with another status and
                // empty boxes does nothing.
                if (vm is not null && vm.TakeOrderDialogModel.TakeOrderList.Any())
                {
                    TakeOrderInfo viewModel = vm.TakeOrderDialogModel.TakeOrderList.ToList().FirstOrDefault(x => x.IsSelectItem);
                    if (viewModel != null && viewModel.Status == "3"
                            && string.IsNullOrEmpty(vm.TakeOrderDialogModel.Txt)
                            && string.IsNullOrEmpty(vm.TakeOrderDialogModel.GoodsTxt))
                    {
                        vm?.OperTakeOrderCommand.Execute(viewModel?.Oper[0]);
                    }
                    else if (!string.IsNullOrEmpty(vm?.TakeOrderDialogModel?.Txt) || !string.IsNullOrEmpty(vm?.TakeOrderDialogModel?.GoodsTxt))
                    {
                        FindOrder();
                    }
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.TakeOrderDialog_Up, () =>
            {
                if (vm is not null && vm.TakeOrderDialogModel.TakeOrderList.Any())
                {
                    // Finds the one selected row. FindIndex returns -1 when none is selected, and
                    // the index > 0 test then rules out both "no selection" and "already at the
                    // top".
                    var index = vm.TakeOrderDialogModel.TakeOrderList.ToList().FindIndex(x => x.IsSelectItem);
                    if (index > 0 && index <= vm.TakeOrderDialogModel.TakeOrderList.Count() - 1)
                    {
                        vm.TakeOrderDialogModel.TakeOrderList.ToList()[index].IsSelectItem = false;
                        vm.TakeOrderDialogModel.TakeOrderList.ToList()[index - 1].IsSelectItem = true;
                        // Each step scrolls a fixed 200 units, not by the measured row height, so
                        // the viewport only roughly follows the selection.
                        if (ScorllName.VerticalOffset > 0)
                        {
                            ScorllName.ScrollToVerticalOffset(ScorllName.VerticalOffset - 200);
                        }
                    }
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.TakeOrderDialog_Down, () =>
            {
                if (vm is not null && vm.TakeOrderDialogModel.TakeOrderList.Any())
                {
                    var index = vm.TakeOrderDialogModel.TakeOrderList.ToList().FindIndex(x => x.IsSelectItem);
                    // Here index >= 0 lets the first row move down, and the upper bound stops the
                    // last row. With 5 orders and row 4 selected, 4 < 4 is false, so nothing
                    // changes.
                    if (index >= 0 && index < vm.TakeOrderDialogModel.TakeOrderList.Count() - 1)
                    {
                        vm.TakeOrderDialogModel.TakeOrderList.ToList()[index].IsSelectItem = false;
                        vm.TakeOrderDialogModel.TakeOrderList.ToList()[index + 1].IsSelectItem = true;
                        // Scrolling stops once VerticalOffset reaches ScrollableHeight, so
                        // repeated presses at the bottom do not push the offset past the end.
                        if (ScorllName.VerticalOffset < ScorllName.ScrollableHeight)
                        {
                            ScorllName.ScrollToVerticalOffset(ScorllName.VerticalOffset + 200);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Shortcut search. It takes the Id of the first checked state, makes sure a state and the
        /// first platform are checked, then refreshes with that Id and platform "0".
        /// </summary>
        private void FindOrder()
        {
            var submitStateId = "";
            // Any exception while reading the state list is treated as "no state", so the refresh
            // still runs with an empty Id.
            try
            {
                submitStateId = vm?.TakeOrderDialogModel?.TakeOrderState?.Where(x => x.Check)?.FirstOrDefault()?.Id;
            }
            catch (Exception)
            {
                submitStateId = "";
            }
            // Both "33" and "22" lead to the "33" entry being checked, so a "22" search switches
            // the state selection to "33". The submitted Id is still the one read above.
            if (submitStateId == "33" || submitStateId == "22")
            {
                vm.TakeOrderDialogModel.TakeOrderState.FirstOrDefault(x => x.Id == "33").Check = true;
                vm.TakeOrderDialogModel.TakeOrderPlatform.FirstOrDefault().Check = true;
            }
            else if (!string.IsNullOrEmpty(submitStateId))
            {
                // For any other non-empty Id, the first state entry is checked. An empty Id leaves
                // the state list unchanged.
                vm.TakeOrderDialogModel.TakeOrderState.FirstOrDefault().Check = true;
            }
            var platform = vm?.TakeOrderDialogModel?.TakeOrderPlatform?.FirstOrDefault();
            if (platform != null)
            {
                platform.Check = true;
            }
            // Platform "0" is passed whichever platform was checked above.
            vm?.NewRefreshOrderEx(submitStateId, "0");
        }

        /// <summary>
        /// Saves a resized column's width under a fixed config key, chosen by the column header
        /// text. Headers that are not listed give an empty key and nothing is written.
        /// </summary>
        private void SaveDataGrid(ContentControl fe)
        {
            if (fe != null)
            {
                string clType = string.Empty;
                switch (fe.Content?.ToString())
                {
                    case "编号":
                        clType = "clno";
                        break;
                    case "预计送达时间":
                        clType = "cltime";
                        break;
                    case "打印状态":
                        clType = "clprinttate";
                        break;
                    case "订单状态":
                        clType = "clordertate";
                        break;
                    // Two header variants, with and without the leading "@", share the key
                    // "clname", so both layouts restore the same width.
                    case "姓名/电话":
                        clType = "clname";
                        break;
                    case "@姓名/电话":
                        clType = "clname";
                        break;
                    case "地址":
                        clType = "claddress";
                        break;
                    case "备注":
                        clType = "clmarsk";
                        break;
                    case "件数":
                        clType = "clqty";
                        break;
                    case "实付金额":
                        clType = "clamt";
                        break;
                }
                if (!string.IsNullOrEmpty(clType))
                {
                    // ActualWidth is stored as text with the default double formatting, for
                    // example "132.5".
                    ConfigHelper.WriteValue(clType, fe.ActualWidth.ToString());
                }
            }
        }
        #endregion

        #region 请求信息
        /// <summary>
        /// Runs an operation button placed inside an order row. The button's DataContext is a
        /// TaskOrderOper whose OrderId points to its order.
        /// </summary>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                var item = ((FrameworkElement)sender).DataContext;
                if (item is TaskOrderOper take)
                {
                    // Keeps exactly one order selected. It clears the current selection if there
                    // is one, then selects the order that owns the clicked operation.
                    if (vm.TakeOrderDialogModel.TakeOrderList.Where(x => x.IsSelectItem).ToList().Count == 0)
                    {
                        vm.TakeOrderDialogModel.TakeOrderList.FirstOrDefault(x => x.Id == take.OrderId).IsSelectItem = true;
                    }
                    else
                    {
                        vm.TakeOrderDialogModel.TakeOrderList.FirstOrDefault(x => x.IsSelectItem).IsSelectItem = false;
                        vm.TakeOrderDialogModel.TakeOrderList.FirstOrDefault(x => x.Id == take.OrderId).IsSelectItem = true;
                    }
                }
            }
            // The popup is anchored to the enclosing ItemsControl named "btnlist", not to the
            // button, so it opens against the whole button list.
            var panel = ControlsSearchHelper.GetParentObject<ItemsControl>(sender as Button, "btnlist");
            pop.PlacementTarget = panel;
            // The operation with Id "98" goes to the print command. Before it runs, the owning
            // order's PrintCount is copied into the operation's IsPrintCountSum. Every other
            // operation goes to OperTakeOrderCommand.
            if (((FrameworkElement)sender).DataContext is TaskOrderOper taskOrder && taskOrder.Id == "98")
            {
                var item = ((FrameworkElement)sender).DataContext;
                if (item is TaskOrderOper taskOrderOper)
                {
                    taskOrder.IsPrintCountSum = vm?.TakeOrderDialogModel.TakeOrderList.FirstOrDefault(x => x.Id == taskOrderOper.OrderId).PrintCount;
                }
                vm?.OperTakePrintCommand.Execute(((FrameworkElement)sender).DataContext);
            }
            else
            {
                vm?.OperTakeOrderCommand.Execute(((FrameworkElement)sender).DataContext);
            }
            // Focus goes back to the order number box with the caret at the end of its text, so
            // typing or scanning can continue after the click.
            takeawayName.Focus();
            takeawayName.SelectionStart = takeawayName.Text.Length;
        }

        /// <summary>
        /// 订单状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void titleRadioButtonIcon_Checked(object sender, RoutedEventArgs e)
        {
            // Only the checked title (unhandled or handled) gets IsShowKeyboard cleared. The other
            // title is left as it is.
            if (vm != null)
            {
                if (vm.TakeOrderDialogModel.UnHandleTitle.Check)
                {
                    vm.TakeOrderDialogModel.UnHandleTitle.IsShowKeyboard = false;
                }
                else
                {
                    vm.TakeOrderDialogModel.HandleTitle.IsShowKeyboard = false;
                }
                vm?.RefreshTakeCommand.Execute(null);
                var frameworkElement = sender as FrameworkElement;
                if (frameworkElement != null)
                {
                    var frameworkTemplate = ((Control)frameworkElement).Template;
                    var txtElement = frameworkTemplate.FindName("txt", frameworkElement);
                    if (txtElement is TextBox tb)
                    {
                        // The clear and focus are queued at Background priority, below input and
                        // render, so they run after the refresh and template work now in progress.
                        Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                        {
                            tb.Text = "";
                            tb.Focus();
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// 订单搜索
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadioButtonIcon_Checked(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                // A search filter change refreshes with no state Id and platform "0".
                vm?.NewRefreshOrderEx(null, "0");
            }
        }

        /// <summary>
        /// 搜索
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Called with null arguments because txtsp_MouseLeftButtonUp reads only the view
            // model.
            txtsp_MouseLeftButtonUp(null, null);
        }

        /// <summary>
        /// 切头
        /// </summary>
        private void StackPanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Each click switches between a fixed 180-unit platform strip labelled for more
            // channels and an auto-height strip (NaN) labelled for collapsing. The shadow and
            // arrow image match the state.
            vm.TakeOrderDialogModel.IsShortPlatform = !vm.TakeOrderDialogModel.IsShortPlatform;
            if (vm.TakeOrderDialogModel.IsShortPlatform)
            {
                //默认是切换，显示更多
                vm.TakeOrderDialogModel.IsShowShadow = false;
                splistplatform.Height = 180;
                tbtext.Text = "更多渠道";
                im.Source = (ImageSource)Application.Current.Resources["TakePlanDown"];
            }
            else
            {
                vm.TakeOrderDialogModel.IsShowShadow = true;
                splistplatform.Height = double.NaN;
                tbtext.Text = "收起渠道";
                im.Source = (ImageSource)Application.Current.Resources["TakePlanUp"];
            }
        }

        /// <summary>
        /// 关闭详情
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnok_Click(object sender, RoutedEventArgs e)
        {
            vm?.CloseDetailCommand.Execute();
        }

        /// <summary>
        /// 判断是否超出1行范围
        /// </summary>
        private bool HasTextTrimmed(TextBlock textBlock)
        {
            // Measures the text with the TextBlock's own font and wraps it at the control's
            // current width. The text counts as trimmed when the wrapped height is taller than the
            // control, or the width goes past MaxWidth. With MaxWidth left at its default of
            // infinity, only the height test can be true.
            var typeface = new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight,
                textBlock.FontStretch);
            var formattedText = new FormattedText(textBlock.Text, System.Threading.Thread.CurrentThread.CurrentCulture,
                textBlock.FlowDirection, typeface, textBlock.FontSize, textBlock.Foreground)
            {
                MaxTextWidth = textBlock.ActualWidth
            };

            return formattedText.Height > textBlock.ActualHeight || formattedText.Width > textBlock.MaxWidth;
        }

        /// <summary>
        /// Passes the clicked element's DataContext to the order-track command.
        /// </summary>
        private void sptrack_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var item = sender as FrameworkElement;
            if (item != null)
            {
                vm?.OperTakeOrderTrackCommand.Execute(item.DataContext);
            }
        }
        #endregion

        /// <summary>
        /// 登录员订单状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnNewOrder_Click(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                // Reads the first checked state before refreshing. For "33" the date range is
                // reset to the last seven days and the condition multi-select is emptied before
                // the refresh.
                var submitStateId = vm?.TakeOrderDialogModel?.TakeOrderState?.Where(x => x.Check)?.FirstOrDefault()?.Id;
                if (submitStateId == "33")
                {
                    // In .NET the "/" in a custom format is the culture's date separator, so
                    // cultures that use "-" would produce dashes. The Replace turns them back into
                    // slashes.
                    vm.IsStartTime = DateTime.Now.AddDays(-7).ToString("yyyy/MM/dd").Replace("-", "/");
                    vm.IsEndTime = DateTime.Now.ToString("yyyy/MM/dd").Replace("-", "/");
                    checkCombox.SelectedItems.Clear();
                }
                vm.RefreshTakeCommand.Execute(submitStateId);
            }
        }

        //从接收搜索订单
        private void RadioButtonIcon_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (vm != null)
            {
                // Same refresh as the search radio button: no state Id, platform "0".
                vm?.NewRefreshOrderEx(null, "0");
            }
        }

        //搜索 电商
        private void txtsp_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Unlike FindOrder, any state other than "33" or "22", including none checked, resets
            // the state list to its first entry. The first platform is checked in both branches
            // before the query command runs.
            var submitStateId = vm?.TakeOrderDialogModel?.TakeOrderState?.Where(x => x.Check)?.FirstOrDefault()?.Id;
            if (submitStateId == "33" || submitStateId == "22")
            {
                vm.TakeOrderDialogModel.TakeOrderState.FirstOrDefault(x => x.Id == "33").Check = true;
                vm.TakeOrderDialogModel.TakeOrderPlatform.FirstOrDefault().Check = true;
            }
            else
            {
                vm.TakeOrderDialogModel.TakeOrderState.FirstOrDefault().Check = true;
                vm.TakeOrderDialogModel.TakeOrderPlatform.FirstOrDefault().Check = true;
            }
            vm?.ShowQueryCommand.Execute();
        }

        private void txt_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clearing IsGoodsNoQuery before the shared query marks this search as coming from the
            // order text box, not the goods number box.
            vm.TakeOrderDialogModel.IsGoodsNoQuery = false;
            txtsp_MouseLeftButtonUp(null, null);
        }

        //搜索平台
        private void RadioButtonIcon_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (vm != null)
            {
                vm?.NewRefreshOrderEx(null, "0");
            }
        }

        //订单状态转换
        private void RadioButtonIcon_Click(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                // The checked state controls the whole search bar. "22" shows the time range only,
                // "33" also shows the condition multi-select, and any other state hides the time
                // range, the condition list and the goods number field.
                var submitStateId = vm?.TakeOrderDialogModel?.TakeOrderState?.Where(x => x.Check)?.FirstOrDefault()?.Id;
                SetSearchUI(submitStateId);
                if (submitStateId == "22")
                {
                    vm.IsShowTime = true;
                    vm.IsShowcheckProtocol = false;
                    vm.TakeOrderDialogModel.OrderGoodsNoVis = true;
                }
                else if (submitStateId == "33")
                {
                    vm.IsShowTime = true;
                    vm.IsShowcheckProtocol = true;
                    vm.TakeOrderDialogModel.OrderGoodsNoVis = true;
                }
                else
                {
                    vm.IsShowTime = false;
                    vm.IsShowcheckProtocol = false;
                    vm.TakeOrderDialogModel.OrderGoodsNoVis = false;
                }
                string conditionIds = null;
                // Dates chosen earlier are kept. Only a null start or end is set to the seven-day
                // default.
                vm.IsStartTime = vm?.IsStartTime is not null ? vm.IsStartTime : DateTime.Now.AddDays(-7).ToString("yyyy/MM/dd").Replace("-", "/");
                vm.IsEndTime = vm?.IsEndTime is not null ? vm.IsEndTime : DateTime.Now.ToString("yyyy/MM/dd").Replace("-", "/");
                if (submitStateId == "33")
                {
                    // The condition filter is used only for state "33". The selected items' ids
                    // are joined with commas, so ids 2 and 5 give "2,5". For other states,
                    // conditionIds stays null.
                    if (checkCombox?.SelectedItems?.Count > 0)
                    {
                        conditionIds = string.Join(",", checkCombox?.SelectedItems?.Cast<TakeOrderState>()?.ToList()?.Select(p => p.id)?.ToList());
                    }
                }
                // Passes the Id of the first checked platform, or null when none is checked,
                // unlike the other refresh paths that pass "0".
                var platform = vm?.TakeOrderDialogModel?.TakeOrderPlatform?.ToList().Find(f => f.Check)?.Id;
                vm?.NewRefreshOrderEx(conditionIds, platform);
            }
            takeawayName.Focus();
            takeawayName.SelectionStart = takeawayName.Text.Length;
        }

        private void SetSearchUI(string statid)
        {
            // At 1920x1080 the layout set in UserControl_Loaded is kept and this method does
            // nothing.
            if (AutoControl.Is1920x1080())
            {
                return;
            }
            // For "33" the margins are cleared and the compact goods number panel is shown.
            // Otherwise a 54-unit bottom margin on normal is matched by a -54 top margin on the
            // list, which pulls the list back up over that space, and the full goods number panel
            // is shown.
            if (statid == "33")
            {
                normal.Margin = new Thickness(0);
                ScorllName.Margin = new Thickness(0);
                spgoodno.Visibility = Visibility.Collapsed;
                smallspgoodno.Visibility = Visibility.Visible;
            }
            else
            {
                normal.Margin = new Thickness(0, 0, 0, 54);
                ScorllName.Margin = new Thickness(0, -54, 0, 0);
                spgoodno.Visibility = Visibility.Visible;
                smallspgoodno.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 订单状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void titleRadioButtonIcon_Click(object sender, RoutedEventArgs e)
        {
            // Click version of the title handler. It does the same work as
            // titleRadioButtonIcon_Checked, so it runs again on a click that does not change the
            // checked state.
            if (vm != null)
            {
                if (vm.TakeOrderDialogModel.UnHandleTitle.Check)
                {
                    vm.TakeOrderDialogModel.UnHandleTitle.IsShowKeyboard = false;
                }
                else
                {
                    vm.TakeOrderDialogModel.HandleTitle.IsShowKeyboard = false;
                }
                vm?.RefreshTakeCommand.Execute(null);
                var frameworkElement = sender as FrameworkElement;
                if (frameworkElement != null)
                {
                    var frameworkTemplate = ((Control)frameworkElement).Template;
                    var txtElement = frameworkTemplate.FindName("txt", frameworkElement);
                    if (txtElement is TextBox tb)
                    {
                        Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                        {
                            tb.Text = "";
                            tb.Focus();
                        }));
                    }
                }
            }
        }

        private void eprefundorder_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is Expander expander)
            {
                // Toggles on mouse down instead of only on the header, so a press anywhere on the
                // expander opens or closes it.
                expander.IsExpanded = !expander.IsExpanded;
            }
        }

        /// <summary>
        /// 输入文字检查清除按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                // The clear button's visibility follows the text. IsClear is true exactly when the
                // box is not empty.
                if (textBox.DataContext is TakeOrderTitle editeTitle)
                {
                    if (!string.IsNullOrEmpty(textBox.Text))
                    {
                        editeTitle.IsClear = true;
                    }
                    else
                    {
                        editeTitle.IsClear = false;
                    }
                }
            }
        }

        /// <summary>
        /// 查询通用清除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                if (sender is FrameworkElement frameworkElement && frameworkElement.DataContext is TakeOrderTitle editeTitle)
                {
                    // Only the search text of the checked title is cleared, then the list
                    // refreshes with no state Id and platform "0".
                    if (vm.TakeOrderDialogModel.UnHandleTitle.Check)
                    {
                        vm.TakeOrderDialogModel.UnHandleTitle.Txt = "";
                    }
                    else
                    {
                        vm.TakeOrderDialogModel.HandleTitle.Txt = "";
                    }
                    vm?.NewRefreshOrderEx(null, "0");
                }
            }
        }

        //关闭通用全局
        private void ButtonCommon_Click(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }

        /// <summary>
        /// 自动打印
        /// </summary>
        private void autoprint_Checked(object sender, RoutedEventArgs e)
        {
            // The choice is saved as "1" or "0" under IsPrintTogleBtn. Both branches set the same
            // brush, so the label colour does not change with the toggle.
            if (autoprint.IsChecked.Value)
            {
                string state = "1";
                ConfigHelper.WriteValue("IsPrintTogleBtn", state);
                tbprintstate.Foreground = (Brush)Application.Current.Resources["FFFFFF80_31353C_FFFFF80_31353C_Brush"];
            }
            else
            {
                string state = "0";
                ConfigHelper.WriteValue("IsPrintTogleBtn", state);
                tbprintstate.Foreground = (Brush)Application.Current.Resources["FFFFFF80_31353C_FFFFF80_31353C_Brush"];
            }
        }

        //保存头部宽度
        private void DataGridCell_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Sizes reported before the Loaded handler has run, for example during the first
            // layout, are not saved, so stored widths are not overwritten at startup.
            if (isLoad)
            {
                if (sender is ContentControl fe)
                {
                    SaveDataGrid(fe);
                }
            }
        }

        private void eporder_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is Expander expander)
            {
                expander.IsExpanded = !expander.IsExpanded;
            }
        }

        /// <summary>
        /// 关闭通用全局
        /// </summary>
        private void close_Click(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }

        /// <summary>
        /// 插件退出
        /// </summary>
        private void Exit_Close(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }

        /// <summary>
        /// 插件退出
        /// </summary>
        private void StackPanelExit_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }

        /// <summary>
        /// Opens an order's details. The clicked row becomes the only selected one, and the
        /// element's Tag, not its DataContext, is passed to the detail command.
        /// </summary>
        private void btnmx_Click(object sender, RoutedEventArgs e)
        {
            var item = ((FrameworkElement)sender).DataContext;
            if (item is TakeOrderInfo take)
            {
                if (vm.TakeOrderDialogModel.TakeOrderList.Where(x => x.IsSelectItem).ToList().Count == 0)
                {
                    vm.TakeOrderDialogModel.TakeOrderList.FirstOrDefault(x => x.Id == take.Id).IsSelectItem = true;
                }
                else
                {
                    vm.TakeOrderDialogModel.TakeOrderList.FirstOrDefault(x => x.IsSelectItem).IsSelectItem = false;
                    vm.TakeOrderDialogModel.TakeOrderList.FirstOrDefault(x => x.Id == take.Id).IsSelectItem = true;
                }
            }
            if (sender is FrameworkElement frameworkElement)
            {
                vm?.GetDetailedCommadnd.Execute(frameworkElement.Tag);
            }
        }

        /// <summary>
        /// Makes the clicked order the only selected one, then sends the element's DataContext to
        /// the order-track command.
        /// </summary>
        private void BtnOrderStats_Click(object sender, RoutedEventArgs e)
        {
            var item = ((FrameworkElement)sender).DataContext;
            if (item is TakeOrderInfo take)
            {
                if (vm.TakeOrderDialogModel.TakeOrderList.Where(x => x.IsSelectItem).ToList().Count == 0)
                {
                    vm.TakeOrderDialogModel.TakeOrderList.FirstOrDefault(x => x.Id == take.Id).IsSelectItem = true;
                }
                else
                {
                    vm.TakeOrderDialogModel.TakeOrderList.FirstOrDefault(x => x.IsSelectItem).IsSelectItem = false;
                    vm.TakeOrderDialogModel.TakeOrderList.FirstOrDefault(x => x.Id == take.Id).IsSelectItem = true;
                }
            }
            if (sender is FrameworkElement frameworkElement)
            {
                vm?.OperTakeOrderTrackCommand.Execute(frameworkElement.DataContext);
            }
        }
        //清除单号
        private void ClearText_Click(object sender, RoutedEventArgs e)
        {

            // Only the text is cleared. No refresh is triggered here.
            takeawayName.Text = "";
            takeawayName.Focus();
        }
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewer = ScorllName;
            if (scrollViewer == null)
                return;
            // Halves the wheel delta to slow scrolling. A standard notch of 120 moves 60 units.
            // The division is integer division, so an odd delta of 121 also gives 60.
            double scrollAmount = Math.Abs(e.Delta / 2); // 调整快慢，将滚动量除以2以减缓速度
            double newOffset = 0;
            if (e.Delta > 0)
            {
                // 向上滚动，减少偏移量
                newOffset = Math.Max(0, scrollViewer.VerticalOffset - scrollAmount);
            }
            else
            {
                // 向下滚动，增加偏移量
                newOffset = Math.Min(scrollViewer.ScrollableHeight, scrollViewer.VerticalOffset + scrollAmount);
            }
            // The event is handled only when the offset actually changes. At the top or bottom it
            // goes on to any outer scroller.
            if (newOffset != scrollViewer.VerticalOffset)
            {
                scrollViewer.ScrollToVerticalOffset(newOffset);
                e.Handled = true;
            }
            // Runs on every wheel event, even when the offset did not move.
            vm.TakeOrderDialogModel.IsShowMore = false;
        }

        private void ScorllName_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
        }

        private void StartTimetxt_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The start and end date pickers are opened by the view model. These handlers only
            // forward the click.
            vm?.SelectStartTimeCommand.Execute();
        }

        private void EndTimetxt_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            vm?.SelectEndTimeCommand.Execute();
        }

        private void StartTimetxt_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void EndTimetxt_TextChanged(object sender, TextChangedEventArgs e)
        {

        }
        private void checkProtocol_Checked(object sender, RoutedEventArgs e)
        {
            // Checking or unchecking a condition passes the whole multi-select to the view model,
            // so it can read the current selection.
            vm?.OrderStatusListChangeCmd.Execute(checkCombox);
        }
        private void checkProtocol_UnChecked(object sender, RoutedEventArgs e)
        {
            vm?.OrderStatusListChangeCmd.Execute(checkCombox);
        }

        /// <summary>
        /// Mouse-button overload with the same behaviour as the routed-event BtnOrderStats_Click
        /// above. It lets the same handler name be wired to a mouse event.
        /// </summary>
        private void BtnOrderStats_Click(object sender, MouseButtonEventArgs e)
        {
            var item = ((FrameworkElement)sender).DataContext;
            if (item is TakeOrderInfo take)
            {
                if (vm.TakeOrderDialogModel.TakeOrderList.Where(x => x.IsSelectItem).ToList().Count == 0)
                {
                    vm.TakeOrderDialogModel.TakeOrderList.FirstOrDefault(x => x.Id == take.Id).IsSelectItem = true;
                }
                else
                {
                    vm.TakeOrderDialogModel.TakeOrderList.FirstOrDefault(x => x.IsSelectItem).IsSelectItem = false;
                    vm.TakeOrderDialogModel.TakeOrderList.FirstOrDefault(x => x.Id == take.Id).IsSelectItem = true;
                }
            }
            if (sender is FrameworkElement frameworkElement)
            {
                vm?.OperTakeOrderTrackCommand.Execute(frameworkElement.DataContext);
            }
        }

        private void txtgoodsClearbtn_Click(object sender, RoutedEventArgs e)
        {
            // Empties the goods number box and keeps focus there for the next entry. No query
            // runs.
            takegoodno.Text = "";
            takegoodno.Focus();
        }

        private void takegoodno_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Setting IsGoodsNoQuery marks the shared query as a goods-number search before
            // txtsp_MouseLeftButtonUp checks the state and platform and runs ShowQueryCommand.
            vm.TakeOrderDialogModel.IsGoodsNoQuery = true;
            txtsp_MouseLeftButtonUp(null, null);
        }
    }
}
