/*
 * Code-behind for an exchange-goods dialog that switches between a goods query panel
 * (exGoodsQueryDialog) and a quantity editor (txtNum), keeping the view model's IsShowQuery,
 * IsEditNum and EnterEnabled flags in step with what is visible. On Loaded it caches the view
 * model, wires the query panel's callbacks, registers quick-key operations and chooses the
 * starting panel from DataModel.Txt. Key presses reach those operations through QuickKeyManager,
 * so LoadAction must run before shortcuts work. oldText holds the quantity baseline that the OK
 * handler compares against.
 */
using K.CashierModule.ViewModels.Dialogs.ExChangeGoods;
using K.Controls.Controls;
using K.Core.Definition;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace K.CashierModule.Views.Dialogs.ExchangeGoods
{
    /// <summary>
    /// ExchangeGoodsView.xaml 的交互逻辑
    /// </summary>
    public partial class ExchangeGoodsView : UserControl
    {
        ExchangeGoodsViewModel vm;
        /// <summary>
        /// Quantity baseline mirrored into DataModel.OldNum; btnOk_Click takes the direct return
        /// path only while the current Qty still equals it.
        /// </summary>
        private string oldText = string.Empty;//修改数量之前的数量
        public ExchangeGoodsView()
        {
            InitializeComponent();
        }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Alt combinations arrive as Key.System with the real key in SystemKey, so both are
            // mapped to one key code before lookup.
            var currentKey = e.Key == Key.System ? e.SystemKey : e.Key;
            // Runs the operation registered for this view type and key, if any; only a key that
            // ran an operation is marked handled.
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(currentKey), null))
            {
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            // The pattern variable shadows the field, but after the assignment both refer to the
            // same view model, which the lambdas below capture.
            if (this.DataContext is ExchangeGoodsViewModel vm)
            {
                this.vm = vm;
                 AutoControl.Apply(grid);
                Focusable = true; //启用键盘监听
                exGoodsQueryDialog.CloseAction += () =>
                {
                    // When IsFrist is set, closing the query closes the whole dialog; otherwise
                    // the query is hidden and focus returns to the quantity box with its text
                    // selected.
                    if (vm.DataModel.IsFrist)
                    {
                        vm?.CloseCommand.Execute();
                    }
                    else
                    {
                        vm.DataModel.IsShowQuery = false;
                        txtNum.Focus();
                        txtNum.SelectAll();
                        exGoodsQueryDialog.Visibility = Visibility.Collapsed;
                    }
                };
                exGoodsQueryDialog.OkAction += () =>
                {
                    vm?.OKCommand.Execute();
                };
                exGoodsQueryDialog.ChangeQueryPageAction += () => { vm.ChangeQueryPageCommand.Execute(); };
                LoadAction();
                // On 1920x1080 the quantity box is 454 wide; otherwise it is 296 and the columns
                // split 5:3, giving the left column 5/8 of the width.
                if (AutoControl.Is1920x1080())
                {
                    vm.DataModel.TxtNumWidth = "454";
                }
                else
                {
                    vm.DataModel.TxtNumWidth = "296";
                    columnleft.Width = new GridLength(5, GridUnitType.Star);
                    columnright.Width = new GridLength(3, GridUnitType.Star);
                }
                // A non-empty Txt opens the exchange detail with the query hidden; an empty one
                // opens the query panel in quantity-edit mode.
                if (!string.IsNullOrEmpty(vm?.DataModel?.Txt))
                {
                    if (exGoodsQueryDialog.Visibility == Visibility.Visible)
                    {
                        exGoodsQueryDialog.Visibility = Visibility.Collapsed;
                        vm.DataModel.IsShowQuery = false;
                    }
                    vm?.ShowExChangeDetailCommand.Execute();
                    // Moves the caret to the end before focusing, then selects everything so
                    // typing replaces the quantity.
                    txtNum.SelectionStart = txtNum.Text.Length;
                    txtNum.Focus();
                    txtNum.SelectAll();
                }
                else
                {
                    if (exGoodsQueryDialog.Visibility == Visibility.Collapsed)
                    {
                        exGoodsQueryDialog.Visibility = Visibility.Visible;
                        vm.DataModel.IsShowQuery = true;
                        vm.DataModel.IsEditNum = true;
                    }
                    exGoodsQueryDialog.FocusEx(false);
                    vm.DataModel.EnterEnabled = true;
                }
                // Records the starting quantity, e.g. "2", as the baseline for btnOk_Click.
                if (vm?.DataModel?.InGoodsItem != null)
                {
                    oldText = vm?.DataModel?.InGoodsItem.Qty;
                    vm.DataModel.OldNum = oldText;
                }
                SetBackground();
                if (vm.DataModel.IsShowQuery && !string.IsNullOrEmpty(vm.DataModel.QueryTxt))
                {
                    // Focusing with existing query text is queued at Render priority, so it runs
                    // after the current Loaded pass.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        exGoodsQueryDialog.FocusEx(true);
                    }), DispatcherPriority.Render);
                }
            }
        }
        /// <summary>
        /// 显示键盘事件
        /// </summary>
        private void keyboardbg_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Toggles edit mode: "1" clears IsEditNum when it is set, "0" sets it when it is
            // clear.
            if (vm.DataModel.IsEditNum)
            {
                ControlShowOrClear("1",false,true);
            }
            else
            {
                ControlShowOrClear("0",false,true);
            }
        }
        /// <summary>
        /// 数量光标设置最右侧
        /// </summary>
        private void txtNum_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Keeps the caret after the last character on every text change.
            txtNum.SelectionStart = txtNum.Text.Length;
        }
        /// <summary>
        /// 更改商品
        /// </summary>
        private void ButtonCommon_Click(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                // Shows the query panel without clearing QueryTxt or running ShowQueryCommand,
                // unlike the Change quick key.
                vm.DataModel.IsShowQuery = true;
                exGoodsQueryDialog.Visibility = Visibility.Visible;
                exGoodsQueryDialog.FocusEx(false);
            }
        }
        /// <summary>
        /// 商品查询框获取到光标时切换
        /// </summary>
        private void txtquerygoods_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only acts when the query is hidden, and moves focus only if the panel was collapsed.
            if (vm != null && !vm.DataModel.IsShowQuery)
            {
                vm.DataModel.IsShowQuery = true;
                if (exGoodsQueryDialog.Visibility == Visibility.Collapsed)
                {
                    exGoodsQueryDialog.Visibility = Visibility.Visible;
                    exGoodsQueryDialog.FocusEx(false);
                }
            }
        }
        /// <summary>
        /// 鼠标左键抬起
        /// </summary>
        private void txtNum_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
           // While the virtual keyboard is open, clicking the quantity box enters edit mode and
           // selects its text.
           if( vm.IsOpenVirtualKeyboard)
           { 
            ControlShowOrClear("0", false, true); 
           }
        }
        /// <summary>
        /// ok按钮
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
             // Example: with baseline "2", Qty "2", query hidden and edit mode off, the exchange
             // is returned directly; if Qty is now "3" and the query is hidden, the last branch
             // runs instead.
             if(vm != null && !vm.DataModel.IsShowQuery && !vm.DataModel.IsEditNum && oldText.Equals(vm.DataModel.InGoodsItem.Qty))
            {
                vm?.ReturnOKCommand.Execute();
            }
           else if (vm != null&&vm.DataModel.IsShowQuery)
            {
                vm.OKCommand.Execute();
            }
            else if (vm!=null && btnOK.IsEnabled)
            {
                // Leaves edit mode and makes the current quantity the new baseline, so the next
                // press with "3" unchanged takes the first branch.
                vm.ShowQueryCommand.Execute();
                txtNum.SelectionStart = txtNum.Text.Length;
                   ControlShowOrClear("1", false, true);
                oldText = vm.DataModel.InGoodsItem.Qty;
                vm.DataModel.OldNum = oldText;
            }
        }
        public void LoadAction()
        {
            // Close does nothing while the query panel is shown.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ExchangeGoodsView_Close, () =>
            {
                if (vm!=null&&!vm.DataModel.IsShowQuery)
                {
                    vm.CloseCommand.Execute();
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ExchangeGoodsView_Return, () =>
            { btnOk_Click(null, null); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ExchangeGoodsView_Change, () =>
            {
                if (vm != null && !vm.DataModel.IsShowQuery)
                {
                    vm.ShowQueryCommand.Execute();
                    vm.DataModel.IsShowQuery = true;
                    vm.DataModel.QueryTxt = string.Empty;
                    exGoodsQueryDialog.Visibility = Visibility.Visible;
                    exGoodsQueryDialog.FocusEx(false);
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ExchangeGoodsView_KeyBorderSwitch, () =>
            { keyboardbg_PreviewMouseLeftButtonUp(vm.DataModel.IsEditNum , null); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ExchangeGoodsView_ReutnOK, () =>
            {
                // Unlike btnOk_Click, this return does not compare the quantity with the baseline.
                if (vm!=null&&!vm.DataModel.IsShowQuery&&!vm.DataModel.IsEditNum)
                {
                    vm.ReturnOKCommand.Execute();
                }
            });
        }
        
        /// <summary>
        /// "0" turns on edit mode and the down-arrow keyboard icon; any other string turns both
        /// off. The box is always focused afterwards.
        /// </summary>
        private void ControlShowOrClear(string type,bool isClearTxt,bool isSelectTextALL)
        {
            if(type == "0")
            {
                vm.DataModel.IsKeyBoardDownIcon = true;
                vm.DataModel.IsEditNum = true;
            }
            else
            {
                vm.DataModel.IsKeyBoardDownIcon = false;
                vm.DataModel.IsEditNum = false;
            }
            if (isClearTxt)
                 {
                  txtNum.Text = "";
                 }
            txtNum.Focus();
             if (isSelectTextALL)
                 {
                 txtNum.SelectAll();
                 }
        }
        /// <summary>
        /// Enter is enabled only while the query panel is hidden.
        /// </summary>
        private void SetBackground()
        {
            if(vm !=null && !vm.DataModel.IsShowQuery)
                {
                vm.DataModel.EnterEnabled = true;
                 }
                 else
                 {
                vm.DataModel.EnterEnabled = false;
                 }
        }

    }
}
