/*
 * Runs a refund item list screen: it shows the order's goods (OrderGoods) in the paged list
 * listpage and the goods picked for refund (RefundCurrGoods) in the paged list listdetailpage, and
 * turns shortcut keys, row clicks and buttons into view-model calls. On Loaded it takes the view
 * model from DataContext, loads data, sizes both lists, rebinds them through refresh and then
 * registers the shortcut actions. The selected row is the first OrderGoods whose Check is set. Row
 * switches first submit the checked row's typed quantity through AddOrSubItemQty. Afterwards
 * refresh rebinds and FindVisualChild moves focus to the selected row's text box or to the search
 * box.
 */
using J.Wpf.Services.Dialogs;
using K.CashierModule.Models;
using K.CashierModule.ViewModels;
using K.CashierModule.Views.Dialogs;
using K.Controls.Controls;
using K.Core.Common;
using K.Core.Definition;
using K.Core.Tools;
using K.Model.Requests;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace K.CashierModule.Views
{
    /// <summary>
    /// RefundItemListView.xaml 的交互逻辑
    /// </summary>
    public partial class RefundItemListView : UserControl
    {
        /// <summary>
        /// Assigned only in this_Loaded, from DataContext; it stays null before that, which is why
        /// several handlers test it before doing anything.
        /// </summary>
        RefundItemListViewModel vm;
        public RefundItemListView()
        {
            InitializeComponent();
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // While the search box has focus, X returns before QuickKeyManager is asked, so the
            // letter reaches the box and is never run as a shortcut.
            if (txt.IsFocused && e.Key == Key.X) { return; }
            // The action is looked up by this view's type and the integer key code; when one ran,
            // the key is marked handled so the focused control does not also act on it.
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key), null))
                e.Handled = true;
        }
        /// <summary>
        /// Binds each QuickKeyDefined identifier of this view to an action; it is called from
        /// this_Loaded after vm is set, which the lambdas rely on.
        /// </summary>
        private void AddKeyAction()
        {
            //查询
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundItemListView_QueryOk, () =>
            {
                if (vm != null)
                {
                    var good = vm.RefundItemListModel.OrderGoods.FirstOrDefault(o => o.Check);
                    // With focus in a non-empty search box this key runs the query and reselects
                    // the text for the next entry; otherwise it submits the quantity typed into
                    // the checked row.
                    if (txt.IsFocused && !string.IsNullOrEmpty(vm.RefundItemListModel.Txt))
                    {
                        vm.QueryCommand.Execute(vm.RefundItemListModel.Txt);
                        refresh();
                        txt.Focus();
                        txt.SelectAll();
                    }
                    else if (good != null)
                    {
                        string line_id = good.line_id;
                        // The empty operator is the form this view uses to submit a quantity
                        // already placed in Qty, unlike the "+" and "-" steps.
                        vm.AddOrSubItemQty(vm.RefundItemListModel.OrderGoods.FirstOrDefault(o => o.Check), "", true);
                        refresh();
                        FindVisualChild();
                    }
                    // Set after either branch, including when neither applied.
                    vm.IsKeyControlChecked = true;
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundItemListView_Close, () =>
            {
                vm.CloseCommand.Execute();
            });
            //查看明细
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundItemListView_ShowDetail, () =>
            {
                var good = vm.RefundItemListModel.OrderGoods.FirstOrDefault(o => o.Check);
                ShowGoodDetailView(good);
                // Focus goes to the control itself so the list's text box does not keep it while
                // the dialog result is handled.
                GetListPageFocus();
            });
            //向上选择
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundItemListView_ListUp, () =>
            {
                // The key handed to PageItem is the one currently bound to this action, read back
                // from KeyDic; PageItem only moves on Key.Up or Key.Down, so any other binding
                // just submits the pending quantity and refreshes page state.
                Key key = (Key)QuickKeyManager.Instance.KeyDic[QuickKeyDefined.RefundItemListView_ListUp].KeyValue;
                PageItem(key);
                // Queued at Background priority so focus is placed after the new selection and any
                // page flip have been processed.
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    FindVisualChild();
                }));
            });
            //向下选择
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundItemListView_ListDown, () =>
            {
                Key key = (Key)QuickKeyManager.Instance.KeyDic[QuickKeyDefined.RefundItemListView_ListDown].KeyValue;
                PageItem(key);
                Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    FindVisualChild();
                }));
            });
            //退单
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundItemListView_Return, () =>
            {
                // Runs only when at least one good is staged for refund; btnRefund_Click is passed
                // nulls, and it only touches e after a null check.
                if (vm?.RefundItemListModel?.RefundCurrGoods?.Count > 0)
                {
                    btnRefund_Click(null, null);
                    GetListPageFocus();
                }
            });
            //退数量加
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundItemListView_QtyAdd, () =>
            {
                // Steps the checked row's return quantity; with no checked row the key does
                // nothing.
                var currGood = vm.RefundItemListModel.OrderGoods.Where(x => x.Check).FirstOrDefault();
                if (currGood != null)
                {
                    vm.AddOrSubItemQty(currGood, "+", true);
                    refresh();
                    FindVisualChild();
                }
            });
            //退数量减
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundItemListView_QtySub, () =>
            {
                var currGood = vm.RefundItemListModel.OrderGoods.Where(x => x.Check).FirstOrDefault();
                if (currGood != null)
                {
                    vm.AddOrSubItemQty(currGood, "-", true);
                    refresh();
                    FindVisualChild();
                }
            });
            //重选查询框
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundItemListView_SelectTxt, () =>
            {
                txt.Focus();
                txt.SelectAll();
            });
        }
        private void GetListPageFocus()
        {
            // A UserControl is not focusable by default, so Focusable must be set first or Focus()
            // would not move focus here.
            this.Focusable = true;
            this.Focus();
        }
        /// <summary>
        /// Moves the check one row through the whole OrderGoods list and flips listpage when the
        /// new row crosses a page. Example with PageSize 5: checked index 4 is page 0; Down makes
        /// it 5, page 1 &gt; 0, so DownAction runs. With no checked row index stays -1 and page is
        /// 0, so Up does nothing and Down checks row 0.
        /// </summary>
        private void PageItem(Key key)
        {
            int index = -1;
            OrderGoods good = null;
            for (int i = 0; i < vm.RefundItemListModel.OrderGoods.Count; i++)
            {
                if (vm.RefundItemListModel.OrderGoods[i].Check)
                {
                    index = i; good = vm.RefundItemListModel.OrderGoods[i]; break;
                }
            }
            int page = index / listpage.PageSize;
            bool dochange = false;
            if (key == Key.Up && index > 0) { index--; dochange = true; }
            if (key == Key.Down && index + 1 < vm.RefundItemListModel.OrderGoods.Count) { index++; dochange = true; }
            // qty stays -1 without a checked row; a Qty that fails to parse becomes 0.
            decimal qty = -1;
            if (good != null)
                decimal.TryParse(good.Qty, out qty);
            // Qty differing from LastQty means a typed quantity not yet submitted; it is submitted
            // before the selection moves, and a rejected one keeps the current row checked.
            if (good != null && qty != decimal.Parse(good.LastQty))
            {
                if (!vm.AddOrSubItemQty(good, "", true))
                {
                    //如果数量改变并无法更改，则返回，禁止选择行
                    return;
                }
                refresh();
                txt.Focus();
                txt.SelectAll();
            }
            if (dochange)
            {
                vm.RefundItemListModel.OrderGoods.ForEach(o => o.Check = false);
                vm.RefundItemListModel.OrderGoods[index].Check = true;

                int current_page = index / listpage.PageSize;
                if (key == Key.Down && current_page > page) { listpage.DownAction.Invoke(); }
                if (key == Key.Up && current_page < page) { listpage.UpAction.Invoke(); }
            }
            // Page state is read back from listpage after any flip so the up and down button flags
            // match the page shown.
            vm.RefundItemListModel.CurrentOrderListPage = listpage.CurPage;
            vm.RefundItemListModel.IsUpBtnEnabled = vm.RefundItemListModel.CurrentOrderListPage > 1;
            vm.RefundItemListModel.IsDownBtnEnabled = vm.RefundItemListModel.CurrentOrderListPage < vm.RefundItemListModel.TotalOrderListPage;
        }
        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            // The pattern variable hides the field until it is copied into this.vm.
            if (DataContext is RefundItemListViewModel vm)
            {
                this.vm = vm;
                txt.Focus();
                // Data is loaded before refresh so the lists bind filled collections.
                vm.LoadData();
                // Heights come from ActualHeight of the laid-out sp and listrow; listpage gets
                // sp's height less 56.
                listpage.Height = this.sp.ActualHeight - 56;
                listdetailpage.Height = listrow.ActualHeight;
                vm.IsKeyControlChecked = true;
                refresh();
                FindVisualChild();
                // Shortcut actions are registered last, once vm and the lists are ready.
                AddKeyAction();
            }
        }
        /// <summary>
        /// Rebinds both lists and recomputes every paging and visibility flag on the UI thread
        /// through a synchronous Dispatcher.Invoke. It is called after almost every change to the
        /// model.
        /// </summary>
        private void refresh()
        {
            if (vm != null)
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    listpage.ItemsSource = vm.RefundItemListModel.OrderGoods;

                    vm.RefundItemListModel.IsShowOrderListPage = listpage.TotalPage > 1;
                    // The current page resets to 1 unless Index is set. Index is taken as a
                    // zero-based row position: Index "12" with PageSize 5 gives 12 / 5 + 1 = 3, so
                    // page 3 is shown.
                    vm.RefundItemListModel.CurrentOrderListPage = 1;
                    vm.RefundItemListModel.TotalOrderListPage = listpage.TotalPage;
                    if (!string.IsNullOrWhiteSpace(vm.RefundItemListModel.Index))
                    {
                        int page = Convert.ToInt32(vm.RefundItemListModel.Index) / listpage.PageSize + 1;
                        listpage.PageIndexAction(page);
                        vm.RefundItemListModel.CurrentOrderListPage = page;
                    }
                    vm.RefundItemListModel.IsUpBtnEnabled = vm.RefundItemListModel.CurrentOrderListPage > 1;
                    vm.RefundItemListModel.IsDownBtnEnabled = vm.RefundItemListModel.CurrentOrderListPage < vm.RefundItemListModel.TotalOrderListPage;
                    listdetailpage.ItemsSource = vm.RefundItemListModel.RefundCurrGoods;
                    // The empty-state background curgoodsbg shows only when nothing is staged for
                    // refund.
                    if (vm.RefundItemListModel.RefundCurrGoods.Count > 0)
                        curgoodsbg.Visibility = Visibility.Hidden;
                    else
                        curgoodsbg.Visibility = Visibility.Visible;
                    // The staged list's pager shows only for more than five staged goods.
                    if (vm.RefundItemListModel.RefundCurrGoods.Count > 5)
                        page.Visibility = Visibility.Visible;
                    else
                        page.Visibility = Visibility.Hidden;
                    vm.RefundItemListModel.IsUpBtnEnabled_Detail = listdetailpage.CurPage > 1;
                    vm.RefundItemListModel.IsDownBtnEnabled_Detail = listdetailpage.CurPage < listdetailpage.TotalPage;
                }));
            }
        }
        private void DockPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is SimpleStackPanel)//悬浮按钮/打开机关
                return;

            if (vm != null)
            {
                if (sender is FrameworkElement fe)
                {
                    // A row click first submits the checked row's pending quantity through
                    // CanSwitchRow and is dropped if that is rejected. Otherwise the check moves
                    // to the clicked row, matched by line_id, and its detail dialog opens.
                    if (fe.DataContext is OrderGoods good)
                    {
                        //修改数量
                        if (!CanSwitchRow())
                        {
                            return;
                        }
                        vm.RefundItemListModel.OrderGoods.ForEach(o => o.Check = false);
                        vm.RefundItemListModel.OrderGoods.FirstOrDefault(o => o.line_id == good.line_id).Check = true;
                        ShowGoodDetailView(good);
                    }
                }
                // Set whenever vm exists, even when the click was not on a row.
                e.Handled = true;
            }
        }
        private void ShowGoodDetailView(OrderGoods good)
        {
            // Null means no checked row, for example when opened from btnEdit with nothing
            // selected.
            if(good == null)
            {
                return;
            }
            // A row whose Org_qty is zero has nothing left to return, so a warning tip is shown
            // instead of the dialog.
            if(Convert.ToDouble(good.Org_qty) == 0)
            {
                vm.SetTopTips(IconTypes.warn, "商品已退完");
                return;
            }

            //修改当前退货订单的数量
            string line_id = good.line_id; 
            // The dialog receives the row through its line_id. Only an OK result runs
            // RefundGoodCommand and rebinds. The check is then set again by line_id, followed by
            // focus.
            vm.dialogService.ShowDialog(nameof(RefundGoodDetailView),
                new DialogParameters("row=" + line_id),
                dr =>
                {
                    if (dr.Result == ButtonResult.OK)
                    {
                        vm.RefundGoodCommand.Execute();
                        refresh();
                        //选择后来退的商品
                        vm.RefundItemListModel.OrderGoods.ForEach(o => o.Check = false);
                        vm.RefundItemListModel.OrderGoods.FirstOrDefault(o=>o.line_id== good.line_id).Check = true;
                        GetListPageFocus();
                        FindVisualChild();
                    }
                });
        }

        private void delete_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (vm != null)
            {
                //删除退货   使用触摸屏方式  根据“条码”进行删除
                if (e.Source is FrameworkElement fts)
                {
                    // e.Source is used rather than sender; its DataContext must be a staged
                    // RefundCurrGood, and that good is deleted by its line_id.
                    if (fts.DataContext is RefundCurrGood order)
                    {
                        string line_id = order.line_id;
                        vm.DeleteGoodCommand.Execute(line_id);
                        refresh();

                    }

                }
            }
        }

        private void txtReturn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The row comes from the clicked element's DataContext; anything other than an
            // OrderGoods leaves only the final Handled.
            object obj = (sender as FrameworkElement).DataContext;
            if (obj is OrderGoods good)
            {
                //修改退货数量
                if (!CanSwitchRow())
                {
                    e.Handled = true;
                    return;
                }
                vm.RefundItemListModel.OrderGoods.ForEach(o => o.Check = false);
                OrderGoods curGood = vm.RefundItemListModel.OrderGoods.FirstOrDefault(o => o.line_id == good.line_id);
                if (curGood == null)
                {
                    // This return and the one for zero Org_qty below leave the event unhandled.
                    return;
                }
                curGood.Check = true;
                if(Convert.ToDouble(curGood.Org_qty) == 0)
                {
                    vm.SetTopTips(IconTypes.warn, "商品已退完");
                    return;
                }

                //修改退货数量窗口   可修改数量
                string qtyFlag = "0";
                RefundDetailModel requestModel = new RefundDetailModel();
                requestModel.token = GlobalClass.User.Token;
                requestModel.operate = "200";
                requestModel.code = curGood.line_id;
                // The row's qty_flag comes from ReturnDetail with operate "200" and the line_id as
                // code. A failed request keeps "0"; a successful one without detail data gives
                // null.
                var response = vm.dataService.ReturnDetail(requestModel);
                if (response.Code == Model.Responses.CodeType.Success)
                {
                    qtyFlag = response.Data?.order_curr_detail?.qty_flag;
                }
                string sType = "qty";
                // Only a qty_flag of "1" sends an empty regex; "0", null or any other value sends
                // "1".
                string qtyRegex = qtyFlag == "1" ? string.Empty : "1";
              
                // Parameters go as a query-style string; the price and amount fields are always 0
                // and only the quantity is edited.
                vm.dialogService.ShowDialog(nameof(InputItemInfoDialog),
               new DialogParameters($"type={sType}&orgqty={curGood.Org_qty}&qty={curGood.Qty}&orgprice={0}&price={0}&orgamt={0}&amt={0}&qtyflag={qtyFlag}&regex={qtyRegex}&is_default_max_qty={curGood.Is_default_max_qty}&isDefaultQty=false"),
               ir =>
               {
                   if (ir.Result == ButtonResult.Yes)
                   {
                       // The entered quantity is read under the "qty" key and stored with three
                       // decimals, e.g. 2 becomes "2.000". It is then submitted, and the list is
                       // rebound only when that succeeds.
                       decimal qty = ir.Parameters.GetValue<decimal>(sType);
                       curGood.Qty = qty.ToString("#0.000");
                       if (vm.AddOrSubItemQty(curGood, "", true))
                           refresh();
                       FindVisualChild();
                   }
               });
            }
            e.Handled = true;
        }
        /// <summary>
        /// 是否可以切换行
        /// </summary>
        /// <returns></returns>
        private bool CanSwitchRow()
        {
            // Submits the checked row's current quantity before the selection may move. It returns
            // false only when AddOrSubItemQty rejects the quantity, true when no row is checked,
            // and resets focus whenever a row was checked.
            bool canSwitch = true;
            var good = vm.RefundItemListModel.OrderGoods.FirstOrDefault(o => o.Check);
            if (good != null)
            {
                if (!vm.AddOrSubItemQty(good, "", true))
                {
                    //如果数量改变并无法更改，则返回，禁止选择行
                    canSwitch = false;
                }
                else
                    refresh();
                FindVisualChild();
            }
            return canSwitch;
        }
        private void FindVisualChild()
        {
            // A background task waits 100 ms so the rebound list has time to create its rows, then
            // finds the text boxes on the UI thread.
            TaskExHelper.Run(() =>
            {
                TaskExHelper.Delay(100).Wait();
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var texts = FindVisualChild<CommonTextBox>(listpage);
                    bool isFound = false;
                    // The loop variable hides the txt field, hence this.txt below for the search
                    // box.
                    foreach (var txt in texts)
                    {
                        // Only the checked row's box takes focus, and not when its Org_qty is
                        // zero; without a match the search box gets focus.
                        if (txt.DataContext is OrderGoods row && row.Check && Convert.ToDecimal(row.Org_qty) != 0)
                        {
                            txt.Focus();
                            txt.SelectAll();
                            isFound = true;
                        }
                    }
                    if (!isFound)
                    {
                        this.txt.Focus();
                    }
                }));
            }, null);
        }

        /// <summary>
        /// Collects every T in obj's visual subtree depth-first, parents before their children.
        /// Matches are still searched below, so nested matches are included. Any exception makes
        /// the call return null, and callers skip null sub-results.
        /// </summary>
        private List<T> FindVisualChild<T>(DependencyObject obj) where T : DependencyObject
        {
            try
            {
                List<T> list = new List<T>();
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                    if (child is T)
                    {
                        list.Add((T)child);
                        List<T> childOfChildren = FindVisualChild<T>(child);
                        if (childOfChildren != null) list.AddRange(childOfChildren);
                    }
                    else
                    {
                        List<T> childOfChildren = FindVisualChild<T>(child); if (childOfChildren != null) list.AddRange(childOfChildren);
                    }
                }
                return list;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private void btn_UpGoods_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                string btnContent = btn.Content?.ToString();
                bool chageCheck = true;

                // The direction comes from the button's Content, "up" or "down".
                if (btnContent == "up")
                {
                    listpage.UpAction();//分页上一页（一次上一页）

                    // CurrentOrderListPage still holds the page from before the click here, so a
                    // click on the first or last page keeps the current check.
                    if (vm.RefundItemListModel.CurrentOrderListPage == 1) { chageCheck = false; }
                }
                else if (btnContent == "down")
                {
                    listpage.DownAction();//分页下一页（一次下一页）

                    if (vm.RefundItemListModel.CurrentOrderListPage == vm.RefundItemListModel.TotalOrderListPage) { chageCheck = false; }
                }

                vm.RefundItemListModel.CurrentOrderListPage = listpage.CurPage;
                // The check moves to the first row of the new page: page 3 with PageOrderListSize
                // 5 gives index (3 - 1) * 5 = 10.
                int newIndex = (vm.RefundItemListModel.CurrentOrderListPage - 1) * vm.RefundItemListModel.PageOrderListSize;

                vm.RefundItemListModel.IsUpBtnEnabled = vm.RefundItemListModel.CurrentOrderListPage > 1;
                vm.RefundItemListModel.IsDownBtnEnabled = vm.RefundItemListModel.CurrentOrderListPage < vm.RefundItemListModel.TotalOrderListPage;
                if (chageCheck)
                {
                    vm.RefundItemListModel.OrderGoods.ForEach(o => o.Check = false);
                    vm.RefundItemListModel.OrderGoods[newIndex].Check = true;

                    FindVisualChild();
                }
            }
        }

        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // The toggle always sends focus back to the search box with its text selected.
            txt.Focus();
            txt.SelectAll();
        }

        private void btnSub_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement).DataContext is OrderGoods good)
            {
                //数量减少
                vm.AddOrSubItemQty(good, "-", true);
                refresh();
                e.Handled = true;
                FindVisualChild();
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            if ((sender as FrameworkElement).DataContext is OrderGoods good)
            {
                //数量增加
                vm.AddOrSubItemQty(good, "+", true);
                refresh();
                e.Handled = true;
                FindVisualChild();
            }
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            // With vm null or no checked row, good is null and ShowGoodDetailView returns at once.
            var good = vm?.RefundItemListModel.OrderGoods.FirstOrDefault(o => o.Check);
            ShowGoodDetailView(good);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                string btnContent = btn.Content?.ToString();
                // "left" and "right" page the staged refund list, then its button flags are
                // recomputed from listdetailpage.
                switch (btnContent)
                {
                    case "left":
                        listdetailpage.UpAction();
                        break;
                    case "right":
                        listdetailpage.DownAction();
                        break;
                }
                vm.RefundItemListModel.IsUpBtnEnabled_Detail = listdetailpage.CurPage > 1;
                vm.RefundItemListModel.IsDownBtnEnabled_Detail = listdetailpage.CurPage < listdetailpage.TotalPage;
            }
        }
        private void btnRefund_Click(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                // A zero refund amount is blocked: both paths set the same tip and return, whether
                // or not a non-gift good is staged, so it never reaches a payment dialog.
                if (Convert.ToDecimal(vm.RefundItemListModel?.CurAmt) == 0)
                {
                    bool flag = false;
                    foreach (var item in vm.RefundItemListModel?.RefundCurrGoods)
                    {
                        if (item.is_item_gift != "1")
                        {
                            vm.RefundItemListModel.TipTxt = "退款金额不能为0";
                            vm.RefundItemListModel.IsShowTip = true;
                            flag = true;
                            break;
                        }
                    }

                    if (flag)
                    {
                        return;
                    }

                    vm.RefundItemListModel.TipTxt = "退款金额不能为0";
                    vm.RefundItemListModel.IsShowTip = true;
                    return;
                }

                // SelectRefundPlanView opens when GlobalClass.IsRefundDefaultPay is set, otherwise
                // RefundPayView, both with is_returnlist=true.
                string pay = "RefundPayView";
                if (GlobalClass.IsRefundDefaultPay)
                {
                    pay = "SelectRefundPlanView";
                }
                vm.dialogService.ShowDialog(pay,
                    new DialogParameters("is_returnlist=true"),
                    dr =>
                    {
                        // A Yes result closes the host window; Activate is called for every
                        // result.
                        if (dr.Result == ButtonResult.Yes)
                        {
                            Window.GetWindow(this)?.Close();
                        }
                        Window.GetWindow(this)?.Activate();
                    });

                // e is null when this runs from the Return shortcut.
                if (e != null)
                {
                    e.Handled = true;
                }
            }
        }
    }
}
