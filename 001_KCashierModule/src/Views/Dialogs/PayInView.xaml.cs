/*
 * Code-behind for a pay-in dialog whose DataGrid dg lists payment items, each with an amount box
 * in column 1 and a card-count box in column 2. The cell being edited is tracked in
 * PayInModel.EditItem (row, column, value), and PayAmt mirrors its text; SetFocus and SetEdit keep
 * both in step with the focused TextBox. Enter, arrow and pay actions first run OKCommand to
 * commit the current edit, then jump to the first item flagged with an amount or count error, or
 * else move focus by row and column. Touch handlers tell taps from vertical drags, so a tap
 * focuses a cell's TextBox and a drag scrolls the grid.
 */
using K.CashierModule.Models.Dialogs;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Core.Definition;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for PayInView.xaml
    /// </summary>
    public partial class PayInView : UserControl
    {
        public PayInView()
        {
            InitializeComponent();
        }

        PayInViewModel vm;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(gd);
            if (DataContext is PayInViewModel viewModel)
            {
                vm = viewModel;
                // Lets the view model hand keyboard focus back to the grid.
                vm.GetFocusedAction = GetFocusEvent;
                SetFirstFocus();

                // The actions below read vm, set just above, and run when OnPreviewKeyDown passes
                // a matching key to QuickKeyManager.
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayInView_Close, () =>
                {
                    vm?.CloseCommand.Execute();
                });

                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayInView_Enter, () =>
                {
                    // After a successful pay-in, Enter prints with argument "1"; otherwise it
                    // behaves as the confirm handler and moves to the next cell.
                    if (vm.SucessShow)
                    {
                        vm.PrintCommand.Execute("1");
                    }
                    else
                    {
                        Okbtn_Click(null, null);
                    }
                });

                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayInView_PayIn, () =>
                {
                    // Paying runs only while the edit panel is shown and the view model reports
                    // pay-in as enabled.
                    if (vm?.PayEditShow == true)
                    {
                        if (vm?.IsPayInEnabled == true)
                        {
                            pay_Click(null, null);
                        }
                    }
                });

                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayInView_PayInNew, () =>
                {
                    if (vm?.SucessShow == true)
                    {
                        vm?.PayInNewCommand.Execute();
                    }
                });

                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayInView_Up, () =>
                {
                    DirectionControl(KeyWay.Up);
                });

                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayInView_Down, () =>
                {
                    DirectionControl(KeyWay.Down);
                });

                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayInView_Left, () =>
                {
                    DirectionControl(KeyWay.Left);
                });

                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayInView_Right, () =>
                {
                    DirectionControl(KeyWay.Right);
                });
            }
        }

        private void GetFocusEvent()
        {
            dg.Focus();
        }

        /// <summary>
        /// 当弹框页面检测到页面内（支付方式）有错误的地方时调用此方法
        /// </summary>
        private bool SetFirstErrorBoxFocused()
        {
            bool SameError = false;
            // Takes the first item in list order that has either error flag; if both flags are
            // set, the amount column is chosen.
            var item = vm.PayInModel.Items.FirstOrDefault(x => x.IsAmtError || x.IsNumError);
            if (item != null)
            {
                // An item that carries an ErrorType while FocuseFirst is false yields false, so
                // the caller goes on with its normal move even though an error exists.
                if (!string.IsNullOrEmpty(item.ErrorType) && !vm.FocuseFirst)
                {
                    return false;
                }
                SameError = true;
                // Index is kept as a string on the item and parsed here; a non-numeric value
                // throws FormatException.
                int index = int.Parse(item.Index);
                int col = item.IsAmtError ? 1 : 2;
                var txt = dg.GetCell(index, col).FindVisualChildren<TextBox>()?.FirstOrDefault();
                if (txt != null)
                {
                    txt.SelectAll();
                    txt.Focus();
                    SetEdit(index, col, txt.Text);
                    // Clearing FocuseFirst means a later call for an item with an ErrorType
                    // returns false instead of refocusing it.
                    vm.FocuseFirst = false;
                }
            }
            // True once an error item passed the check, even if its cell held no TextBox to focus.
            return SameError;
        }

        private void SetFirstFocus()
        {
            // With at least one item, the amount cell of row 0 gets focus; with a null or empty
            // list, the control itself takes focus.
            if (vm.PayInModel.Items?.Count > 0)
            {
                SetFocus(0, 1);
                return;
            }
            base.Focus();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            var key = Convert.ToInt32(e.Key);
            // Exec reports whether a quick-key action ran, and only then is the key marked
            // handled, so a TextBox does not also process it.
            if (QuickKeyManager.Instance.Exec(GetType(), key))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// 处理光标方向
        /// </summary>
        private void DirectionControl(KeyWay keyWay)
        {
            // Arrow actions move between cells only while a TextBox has keyboard focus; otherwise
            // they do nothing.
            if (Keyboard.FocusedElement is TextBox)
            {
                vm?.OKCommand.Execute();
                if (SetFirstErrorBoxFocused())
                {
                    return;
                }

                int row = vm.PayInModel.EditItem.Index;
                int col = vm.PayInModel.EditItem.Column;
                // Moves are clamped to the grid: Up stops at row 0 and Down at the last row, while
                // Left and Right wrap between column 2 of one row and column 1 of the next.
                // Example with three items: Right from row 0 column 2 goes to row 1 column 1, and
                // Left from row 0 column 1 stays put.
                switch (keyWay)
                {
                    case KeyWay.Up:
                        if (row > 0) { row--; }
                        break;
                    case KeyWay.Down:
                        if (row < vm.PayInModel.Items.Count - 1) { row++; }
                        break;
                    case KeyWay.Left:
                        if (col == 1)
                        {
                            if (row > 0) { row--; col = 2; }
                        }
                        else { col--; }
                        break;
                    case KeyWay.Right:
                        if (col == 2)
                        {
                            if (row < vm.PayInModel.Items.Count - 1) { row++; col = 1; }
                        }
                        else { col++; }
                        break;
                }
                SetFocus(row, col);
            }
        }

        /// <summary>
        /// 处理回车
        /// </summary>
        private void Okbtn_Click(object sender, RoutedEventArgs e)
        {
            // Without an edited cell there is nothing to commit or advance from.
            if (vm.PayInModel.EditItem == null)
            {
                return;
            }

            // Row and column are read before OKCommand runs, so the move starts from the cell that
            // was being edited.
            int row = vm.PayInModel.EditItem.Index;
            int col = vm.PayInModel.EditItem.Column;

            vm?.OKCommand.Execute();
            if (SetFirstErrorBoxFocused())
            {
                return;
            }

            // Enter moves from column 1 to 2, and from column 2 to column 1 of the next row. On
            // the last row it stays in column 2: with two items at row 1 column 2, col becomes 3
            // and row 2, which is not below Count, so row returns to 1 and col to 2.
            col++;
            if (col > 2)
            {
                row++;
                if (row >= vm.PayInModel.Items.Count)
                {
                    row = vm.PayInModel.Items.Count - 1;
                    col = col - 1;
                }
                else
                {
                    col = 1;
                }
            }
            SetFocus(row, col);
        }

        /// <summary>
        /// 快捷-支付
        /// </summary>
        private void pay_Click(object sender, RoutedEventArgs e)
        {
            // The callback given to PayInCommand refocuses either the first error cell or the cell
            // that was being edited; the command decides when it runs.
            vm?.PayInCommand.Execute(() =>
            {
                if (SetFirstErrorBoxFocused())
                {
                    return;
                }
                SetFocus(vm.PayInModel.EditItem.Index, vm.PayInModel.EditItem.Column);
            });
        }

        /// <summary>
        /// 设置行内输入焦点
        /// </summary>
        private void SetFocus(int row, int column)
        {
            // GetCell may return null, for example when the row index is out of range, and then
            // nothing is focused.
            DataGridCell cell = dg.GetCell(row, column);
            if (cell != null)
            {
                // Each TextBox's Tag holds its column number as text, so only the box whose Tag
                // equals the column is focused; a cell without such a box leaves focus and
                // EditItem unchanged.
                foreach (var item in cell.FindVisualChildren<TextBox>())
                {
                    if (item.Tag.ToString() == column.ToString())
                    {
                        item.SelectAll();
                        item.Focus();
                        SetEdit(row, column, item.Text);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 鼠标抬起时先处理上次的数据
        /// </summary>
        private void tbPayAmt_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // The row comes from SelectedIndex, so clicks while no row is selected are ignored.
            if (dg.SelectedIndex < 0)
            {
                return;
            }
            if (sender is TextBox tb)
            {
                int row = dg.SelectedIndex;
                int col = int.Parse(tb.Tag.ToString());
                // The previous value is committed only when the clicked cell differs from the one
                // being edited; if that leaves an error, focus goes to the error cell and the
                // click goes no further.
                if (vm.PayInModel.EditItem?.Index != row || vm.PayInModel.EditItem?.Column != col)
                {
                    vm?.OKCommand.Execute();
                    if (SetFirstErrorBoxFocused())
                    {
                        return;
                    }
                    SetEdit(row, col, tb.Text);
                }

                // PayAmt is set to the clicked box's text even when the same cell is clicked
                // again.
                vm.PayInModel.PayAmt = tb.Text;
                tb.SelectAll();
                tb.Focus();
            }
        }

        /// <summary>
        /// 输入内容变化时更新数据
        /// </summary>
        private void tbPayAmt_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm != null)
            {
                if (sender is TextBox tb)
                {
                    int row = vm.PayInModel.EditItem.Index;
                    // TextChanged can fire for boxes in any row, so only the box in EditItem's row
                    // updates the model.
                    var dgRow = DataGridRow.GetRowContainingElement(tb);
                    if (dgRow == null || dgRow.GetIndex() != row)
                    {
                        return;
                    }
                    string type = tb.Tag.ToString();
                    string reg = type == "1" ? vm.PayInModel.RegexAmount : vm.PayInModel.RegexNum;
                    // Text that fails its column's pattern (RegexAmount for Tag "1", RegexNum
                    // otherwise) does not replace PayAmt. The last accepted PayAmt is still
                    // written to EditItem and the row item, so rejected text is never stored.
                    if (Regex.IsMatch(tb.Text, reg))
                    {
                        vm.PayInModel.PayAmt = tb.Text;
                    }
                    vm.PayInModel.EditItem.Value = vm.PayInModel.PayAmt;
                    // Tag "1" writes the row's PayAmount and Tag "2" writes its CardNum; any other
                    // Tag updates only EditItem.
                    if (type == "1") { vm.PayInModel.Items[row].PayAmount = vm.PayInModel.PayAmt; }
                    if (type == "2") { vm.PayInModel.Items[row].CardNum = vm.PayInModel.PayAmt; }
                    //光标移动到最后,否则默认在首位。
                    tb.Select(tb.Text.Length, 0);
                }
            }
        }

        /// <summary>
        /// 设置编辑实体
        /// </summary>
        private void SetEdit(int row, int column, string value)
        {
            // Creates EditItem on first use, then records the cell and its value. PayAmt is reset
            // as well, so the input mirror matches the newly focused cell.
            if (vm.PayInModel.EditItem == null)
            {
                vm.PayInModel.EditItem = new EditEntity();
            }
            vm.PayInModel.EditItem.Index = row;
            vm.PayInModel.EditItem.Column = column;
            vm.PayInModel.EditItem.Value = value;
            vm.PayInModel.PayAmt = value;
            //设置搜索栏默认文字
            vm.WaterMark = GetWaterMark(column);
        }

        /// <summary>
        /// 设置搜索栏默认文字
        /// </summary>
        private string GetWaterMark(int column)
        {
            // Any column other than 1 or 2 gives an empty watermark.
            string waterMark = string.Empty;
            if (column == 1)
            {
                waterMark = Lang.tip_enter_payment_amount;
            }
            if (column == 2)
            {
                waterMark = Lang.tip_enter_number_of_cards;
            }
            return waterMark;
        }

        private void dg_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            // Handling the boundary feedback stops the window from being pushed when a touch pan
            // runs past the end of the grid.
            e.Handled = true;
        }

        ///-----------------------------------------------------默认dataGrid单击选中、滑动
        private bool _isScrolling;
        /// <summary>
        /// Touch state shared by the three touch handlers: the point the last scroll step was
        /// measured from, and whether the current touch has turned into a drag.
        /// </summary>
        private Point _lastTouchPosition;
        /// <summary>
        /// Vertical movement of 20 or less leaves the touch a tap.
        /// </summary>
        private const double TouchThreshold = 20; // 触控移动的阈值，根据需要调整

        private void DataGrid_PreviewTouchDown(object sender, TouchEventArgs e)
        {
            _lastTouchPosition = e.GetTouchPoint(dg).Position;
            _isScrolling = false; // 初始假设操作为点击
            // Handling TouchDown keeps the event from the grid's own touch handling; focus is
            // decided on TouchUp instead.
            e.Handled = true;
        }

        private void DataGrid_PreviewTouchMove(object sender, TouchEventArgs e)
        {
            var currentPosition = e.GetTouchPoint(dg).Position;
            // delta is measured from the last scroll point, and that point moves only when a
            // scroll step happens. Example: the finger goes from y=100 to y=130, delta.Y is 30,
            // which is more than 20, so the offset drops by 30 and the content follows the finger.
            var delta = currentPosition - _lastTouchPosition;
            // 检查是否垂直移动超过阈值
            if (Math.Abs(delta.Y) > TouchThreshold)
            {
                _isScrolling = true; // 标记为滚动操作
                                     // 手动调整 ScrollViewer 的 VerticalOffset
                var scrollViewer = FindVisualChild<ScrollViewer>(dg);
                scrollViewer?.ScrollToVerticalOffset(scrollViewer.VerticalOffset - delta.Y);
                _lastTouchPosition = currentPosition;
                e.Handled = true; // 阻止自动滚动行为
            }
        }

        private void DataGrid_PreviewTouchUp(object sender, TouchEventArgs e)
        {
            if (!_isScrolling)
            {
                var touchPoint = e.GetTouchPoint(dg).Position;
                // From the hit visual, walks up the parents until it reaches a TextBox or the grid
                // itself; a tap outside any TextBox focuses nothing.
                var hitTestResult = VisualTreeHelper.HitTest(dg, touchPoint);
                DependencyObject hitElement = hitTestResult.VisualHit;
                while (hitElement != null && hitElement != dg && !(hitElement is TextBox))
                {
                    hitElement = VisualTreeHelper.GetParent(hitElement);
                }
                if (hitElement is TextBox textBox)
                {
                    // Focus is queued at Input priority, so it runs after the current touch event
                    // has finished.
                    Dispatcher.BeginInvoke(
                    DispatcherPriority.Input,
                    new Action(() => {
                        textBox.Focus();
                    }));
                }
            }

            // The flag is reset on every TouchUp, so each new touch starts out as a tap.
            _isScrolling = false; // 重置滚动状态
        }

        //查找DataGrid的ScrollViewer
        private T FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            // Depth-first search that returns the first descendant of type T, or null if there is
            // none; for dg this finds its ScrollViewer.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child is T t)
                    return t;
                var childOfChild = FindVisualChild<T>(child);
                if (childOfChild != null)
                    return childOfChild;
            }
            return null;
        }
    }
}
