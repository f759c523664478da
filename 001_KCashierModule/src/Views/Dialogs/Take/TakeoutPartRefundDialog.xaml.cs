/*
 * Code-behind for a takeout partial-refund dialog that keeps two paged lists in step with
 * TakeoutPartRefundDialogViewModel: the order rows (listpage) and the goods picked for refund
 * (listdetailpage). Key, mouse and dialog handlers change a row's quantity through the view
 * model's AddOrSubItemQty. They then call refresh to rebind both lists and reset paging and panel
 * visibility, and FindVisualChild to move focus. The row whose Check flag is set acts as the
 * current row, and handlers clear every flag before setting one. The view model is taken from
 * DataContext when the control loads, so vm stays null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models.Take;
using K.CashierModule.ViewModels.Dialogs.Take;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Core;
using K.Core.Common;
using K.Core.Tools;

namespace K.CashierModule.Views.Dialogs.Take
{
    /// <summary>
    /// TakeoutPartRefundDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TakeoutPartRefundDialog : UserControl
    {
        /// <summary>
        /// Assigned only in UserControl_Loaded when DataContext is the expected view model.
        /// </summary>
        TakeoutPartRefundDialogViewModel vm;
        public TakeoutPartRefundDialog()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Enter either runs a search, when the search box has focus and holds text, or commits
            // the current row's quantity and moves focus back into the list.
            if (e.Key == Key.Enter)
            {
                if (vm != null)
                {
                    var checkedModel = vm.DetailsList.FirstOrDefault(o => o.Check);
                    if (txt.IsFocused && !string.IsNullOrEmpty(vm.SeatchStr))
                    {
                        vm.QueryCommand.Execute(vm.SeatchStr); refresh();
                        this.txt.Focus();
                        this.txt.SelectAll();
                    }
                    else
                    {
                        // Applies the quantity of the checked row when one row has Check set;
                        // with no checked row only the list is refreshed.
                        if (checkedModel != null)
                        {
                            var tem = checkedModel.line_id;
                            vm.AddOrSubItemQty(vm.DetailsList.FirstOrDefault(o => o.Check));
                        }
                        refresh();
                        FindVisualChild();
                    }
                    // Whichever branch ran, Enter ends with the virtual keyboard hidden and the
                    // icon reset to its "up" state.
                    this.keyboardbg.Source = Application.Current.Resources["KeyBoardUpIcon"] as ImageSource;
                    this.keyboard.Visibility = Visibility.Hidden;           
                }
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            var model = DataContext as TakeoutPartRefundDialogViewModel;
            if (model != null)
            {
                vm = model;
                this.txt.Focus();
                model.LoadMethod();
                // The order list's height is the content area's rendered height minus 100 (80 +
                // 20), so it depends on layout having run before Loaded fires.
                listpage.Height = this.conent.ActualHeight-80-20;
                listdetailpage.Height = listrow.ActualHeight;
               
                // Calling the toggle with null arguments while the keyboard is Hidden shows it
                // only when IsOpenVirtualKeyboard is set, and it focuses the search box either
                // way.
                keyboardbg_MouseLeftButtonUp(null, null);
                refresh();
                FindVisualChild();
                 // The close button on the query canvas is hidden when shortcut keys are enabled.
                 canvasQuerryClose.Visibility = GlobalClass.IsOpenShortKey?Visibility.Hidden:Visibility.Visible;
            }

        }

        /// <summary>
        /// 找到第一个有库存的商品 光标定位
        /// </summary>
        private void FindVisualChild()
        {
            // Waits 100 ms on a worker thread rather than the UI thread, then marshals the scan
            // back to the dispatcher, so the list items bound by a preceding refresh can be
            // realised first.
            Task.Factory.StartNew(() =>
            {
                TaskEx.Delay(100).Wait();
                Application.Current.Dispatcher.Invoke(() =>
                {
                    IEnumerable<TextBoxEx> items = this.listpage.FindVisualChildren<TextBoxEx>().ToList();
                    bool isFocus = false;
                    // Every checked row with a nonzero org_qty receives focus in turn, so the last
                    // match keeps it; rows already fully refunded (org_qty 0) are skipped.
                    foreach (var box in items)
                    {
                        TakeoutDetailsModel details = box.DataContext as TakeoutDetailsModel;
                        if (details != null)
                        {
                            if (details.Check && Convert.ToDecimal(details.org_qty) != 0)
                            {
                                box.Focus();
                                box.SelectAll();
                                isFocus = true;
                            }
                        }
                    }
                    // With no focusable checked row, focus falls back to the search box.
                    if (!isFocus)
                    {
                        this.txt.Focus();
                    }
                });
            });
        }
        private void refresh()
        {
            if (vm != null)
            {
                this.Dispatcher.Invoke(() =>
                {    //重置 订单列表
                    // Reassigning ItemsSource rebinds the list; the page count shown comes from
                    // listpage after the rebind, and the current page restarts at 1.
                    listpage.ItemsSource = vm.DetailsList;
                    vm.PageVis = listpage.TotalPage > 1 ? Visibility.Visible : Visibility.Collapsed;
                    vm.CurrentPage = 1;
                    vm.TotalPage = listpage.TotalPage;
                    if (!string.IsNullOrWhiteSpace(vm.DataModel?.line_id))
                    {
                        // Integer division picks the page holding DataModel.line_id: with line_id
                        // 15 and PageSize 7, 15 / 7 = 2, plus 1 gives page 3.
                        int page = Convert.ToInt32(vm.DataModel?.line_id) / this.listpage.PageSize + 1;
                        listpage.PageIndexAction?.Invoke(page);
                        vm.CurrentPage = page;
                    }
                    //重置 商品详情
                    listdetailpage.ItemsSource = vm.CurrGoodsList;
                    // A null CurrGoodsList makes the comparison false, so the empty placeholder
                    // shows and the refund button and return list are hidden.
                    if (vm.CurrGoodsList?.Count > 0)
                    {
                        curgoodsbg.Visibility = Visibility.Hidden;
                        refundpay.Visibility = Visibility.Visible;
                        tbReturnList.Visibility = Visibility.Visible;

                    }
                    else
                    {
                        curgoodsbg.Visibility = Visibility.Visible;
                        refundpay.Visibility = Visibility.Hidden;
                        tbReturnList.Visibility = Visibility.Hidden;
                    }
                    // The detail pager appears only when more than 5 goods are listed.
                    if (vm.CurrGoodsList?.Count > 5)
                    {
                        page.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        page.Visibility = Visibility.Hidden;
                    }
                });  
            }
        }

        private void keyboardbg_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
           
            // A keyboard left Collapsed by txt_LostFocus matches neither case, so a click then
            // changes nothing.
            switch (keyboard.Visibility)
            {
                case Visibility.Visible:
                    this.keyboardbg.Source = Application.Current.Resources["KeyBoardUpIcon"] as ImageSource;
                    this.keyboard.Visibility = Visibility.Hidden;
                    this.txt.Focus();
                    this.txt.SelectAll();
                    break;
                case Visibility.Hidden:
                     if (vm?.IsOpenVirtualKeyboard ?? false)
                    {
                        this.keyboardbg.Source = Application.Current.Resources["KeyBoardDownIcon"] as ImageSource;
                        this.keyboard.Visibility = Visibility.Visible;
                    }
                    this.txt.Focus();
                    this.txt.SelectAll();
                    break;
                default:
                    break;
            }

          
        }

        /// <summary>
        /// 清除输入框中的内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.txt.Text = "";
        }

        //加减界面下一页
        private void bdPage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The clicked element's Tag ("up" or "down") selects the direction; any other tag only
            // resyncs CurrentPage.
            FrameworkElement ff = e.Source as FrameworkElement;
            if (ff != null)
            {
                string tag = ff.Tag?.ToString();
                bool isStep = true;
                if (tag == "up")
                {
                    listpage.UpAction();
                    // vm.CurrentPage still holds the page from before this click, so a move from
                    // the first or last page counts as no step and leaves the checked row
                    // unchanged.
                    if (vm.CurrentPage == 1)
                    {
                        isStep = false;
                    }
                }
                else if (tag == "down")
                {
                    listpage.DownAction();
                    if (vm.CurrentPage == vm.TotalPage)
                    {
                        isStep = false;
                    }
                }
                vm.CurrentPage = listpage.CurPage;
                // Index of the first row on the new page, assuming 7 rows per page: page 3 gives
                // (3 - 1) * 7 = 14.
                var index = (vm.CurrentPage - 1) * 7;
                if (isStep)
                {
                    // Exactly one row, the first on the new page, ends up checked, and
                    // FindVisualChild then focuses its quantity box.
                    vm.DetailsList.ForEach(o => o.Check = false);//全部都设为false
                    vm.DetailsList[index].Check = true;
                    FindVisualChild();
                }

                e.Handled = true;
            }
        }
        /// <summary>
        /// 加减界面 切换
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void page_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement ff = e.Source as FrameworkElement;
            if (ff != null)
            {
                string tag = ff.Tag?.ToString();
                // The detail list pages left or right by the clicked element's Tag; other tags are
                // ignored.
                switch (tag)
                {
                    case "left":
                        this.listdetailpage.UpAction();
                        break;
                    case "right":
                        this.listdetailpage.DownAction();
                        break;
                    default:
                        break;
                }
            }
        }
        //退款付款
        private void refundPay_MouseDown(object sender, RoutedEventArgs e)
        {
            if (vm != null&&e!=null)
            {
                FrameworkElement ff = e.Source as FrameworkElement;
                if (ff != null)
                {
                    // The refund command runs only when the event has a source element, and
                    // marking the event handled keeps it from bubbling further.
                    vm.RefundCmd.Execute();
                    e.Handled = true;
                }
            }
        }

            /// <summary>
        /// 切换行时处理 原商品
        /// </summary>
        /// <returns></returns>
        bool CanSwitchRow()
        {
            // Returns true when no row is checked; otherwise commits that row's quantity and
            // returns the result of AddOrSubItemQty, so a rejected quantity blocks the row switch.
            var isAction = true;
            var so = vm.DetailsList.FirstOrDefault(o => o.Check);
            if (so != null)
            {
                if (!vm.AddOrSubItemQty(so))
                {
                    isAction = false;
                }
                else
                {
                    // Rebinding happens only after a successful commit, but focus is restored in
                    // both cases.
                    this.refresh();
                }
                FindVisualChild();
            }
            return isAction;
        }
        //加减界面减
        private void bdSub_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The row comes from the clicked element's DataContext, and the list is rebound
            // whether or not the decrement was accepted.
            var model = (sender as FrameworkElement).DataContext as TakeoutDetailsModel;
            if (model != null)
            {
                vm.AddOrSubItemQty(model, "-");
                this.refresh();
                e.Handled = true;
                FindVisualChild();
            }
        }
        //加减界面加
        private void bdAdd_MouseDown(object sender, MouseButtonEventArgs e)
        {

            var model = (sender as FrameworkElement).DataContext as TakeoutDetailsModel;
            if (model != null)
            {
                // Same flow as bdSub_MouseDown, with "+" passed to AddOrSubItemQty.
                vm.AddOrSubItemQty(model , "+");
                this.refresh();
                e.Handled = true;
                FindVisualChild();
            }
        }
        /// <summary>
        /// 查询框 获取焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_GotFocus(object sender, RoutedEventArgs e)
        {
            if (vm?.IsOpenVirtualKeyboard ?? false)
            {
                this.keyboard.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 查询框 失去焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_LostFocus(object sender, RoutedEventArgs e)
        {
            // Collapsed rather than Hidden, which the keyboard toggle's switch does not handle.
            keyboard.Visibility = Visibility.Collapsed;
        }

        //加减界面切换行
        private void gdItemDetail_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (vm != null)
            {
                FrameworkElement ff = sender as FrameworkElement;
                if (ff != null)
                {
                    var o = ff.DataContext;
                    TakeoutDetailsModel good = o as TakeoutDetailsModel;
                    if (good != null)
                    {
                        //把之前选中的项 进行加减
                        if (!this.CanSwitchRow())
                        {
                            return;
                        }
                        vm.DetailsList.ForEach(d => { d.Check = false; });

                        // The row is looked up in DetailsList by line_id instead of using the
                        // clicked object, so the flag is set on the list's own instance.
                        var part = vm.DetailsList.FirstOrDefault(gd => gd.line_id == good.line_id);
                        part.Check = true;
                    }
                }
                e.Handled = true;
            }
        }

        private void txtQty_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var dc = (sender as FrameworkElement).DataContext as TakeoutDetailsModel;
            if (dc != null)
            {
                vm.DetailsList.ForEach(d => { d.Check = false; });
                var curGood = vm.DetailsList.FirstOrDefault(gd => gd.line_id == dc.line_id);
                if (curGood == null) { return; }
                curGood.Check = true;

                // A row whose org_qty is 0 has nothing left to refund, so only a warning dialog is
                // shown.
                if (Convert.ToDouble(curGood.org_qty)==0)
                {
                    vm?.dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=warn&title=&message=商品已退完&text=我知道了"), r => { });
                    return;
                }
                var curGoodQtyFlag = curGood.qty_flag;

                //修改成去除参数中最大数量通过正则表达式限制 批发
                string tpye = "qty";
                
                // The quantity editor opens with both the original and the current quantity set to
                // org_qty and with zero prices and amounts; regex=1 limits what can be typed.
                vm.dialogService.ShowDialog(typeof(InputItemInfoDialog).Name, new DialogParameters($"type={tpye}&orgqty={curGood.org_qty}&qty={curGood.org_qty}&orgprice={0}&price={0}&orgamt={0}&amt={0}&qtyflag={curGoodQtyFlag}&regex=1"), r =>
                {
                    if (r.Result == ButtonResult.Yes)
                    {
                        // The confirmed quantity comes back under the "qty" key and is stored as a
                        // string before it is applied; the list is rebound only if AddOrSubItemQty
                        // accepts it.
                        decimal _qty = r.Parameters.GetValue<decimal>(tpye);
                        curGood.qty = _qty.ToString();
                        if (vm.AddOrSubItemQty(curGood))
                        {
                            refresh();
                        }
                    }
                });
                
            }
            // Marked handled even when the row has no model, so the click never reaches the row's
            // own handler.
            e.Handled = true;
        }
    }
}
