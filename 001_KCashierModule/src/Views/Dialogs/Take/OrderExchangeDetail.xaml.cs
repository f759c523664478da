/*
 * Drives a dialog that lists items to exchange and lets the user search, change quantities, delete
 * rows and confirm the exchange, by mouse or keyboard. The view model cached on load holds the
 * shared state, the ExchangeDetails list. Handlers change an entry's Check flag or Qty and then
 * call Refesh, which rebinds the pager, recomputes the total and page count, and jumps to the page
 * of the checked row. The selection handlers clear every flag before setting one, so a single
 * checked entry acts as the current row. SetVis switches between the search keyboard panel and the
 * list panel and puts focus back in the search box.
 */
using J.Wpf.Services.Dialogs;
using K.CashierModule.ViewModels.Dialogs;
using K.CashierModule.Views.Dialogs;
using K.CashierModule.ViewModels.Dialogs.Take;
using K.CashierModule.Models.Dialogs.Take;
using K.Controls.Controls;
using K.Core.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace K.CashierModule.Views.Dialogs.Take
{
    /// <summary>
    /// OrderExchangeDetail.xaml 的交互逻辑
    /// </summary>
    public partial class OrderExchangeDetail : UserControl
    {
        /// <summary>
        /// Set only in UserControl_Loaded. Most handlers read it directly, so they depend on Loaded
        /// having run with an OrderExchangeDetailViewModel as DataContext.
        /// </summary>
        private OrderExchangeDetailViewModel vm;
        public OrderExchangeDetail()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);

            // If the DataContext is some other type, vm stays null and the key handler ignores
            // every key.
            if (this.DataContext is OrderExchangeDetailViewModel model)
            {
                vm = model;
                // The data is loaded before Refesh so that the first bind, total and page count
                // use the filled list.
                model.LoadData();

                Refesh();
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (vm != null)
            {
                switch (e.Key)
                {
                    case Key.Return:
                        // While the keyboard panel is visible, Return runs the search if there is
                        // search text. Otherwise Return confirms the exchange through the same
                        // path as the save button.
                        if (keyboard.Visibility == Visibility.Visible)
                        {
                            if (!string.IsNullOrEmpty(vm.SearchStr))
                            {
                                vm.QuerryItemCommand.Execute();
                                Refesh();
                            }
                        }
                        else
                        {//按回车键兑换
                            Btn_Save_Click(null, null);
                        }
                        // Return is marked handled in both branches, even when the search text is
                        // empty and nothing runs.
                        e.Handled = true;
                        break;
                    case Key.Escape:
                        vm.CloseCommand.Execute();
                        e.Handled = true;
                        break;
                    case Key.Delete:
                        delete_MouseLeftButtonUp(null, null);
                        break;
                    case Key.Up:
                    case Key.Down:
                        // Up and Down move the checked row rather than scrolling the list.
                        ChoiseAction(e.Key);
                        e.Handled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Moves the check mark one row up or down. It stops at either end of the list, and it does
        /// nothing when no row is checked.
        /// </summary>
        private void ChoiseAction(Key key)
        {
            var olditem = vm.OrderExchageDetailModel.ExchangeDetails.FirstOrDefault(x => x.Check);
            if (olditem != null)
            {
                int index = vm.OrderExchageDetailModel.ExchangeDetails.IndexOf(olditem);
                if (key == Key.Down)
                {
                    if (vm.OrderExchageDetailModel.ExchangeDetails.Count - 1 == index)
                    {
                        return;
                    }
                    index++;
                }
                else
                {
                    if (index == 0)
                    {
                        return;
                    }
                    index--;
                }
                // The flags are cleared first so that only the new row stays checked. Refesh then
                // pages to that row if the move crossed a page boundary.
                vm.OrderExchageDetailModel.ExchangeDetails.ForEach(x => x.Check = false);
                vm.OrderExchageDetailModel.ExchangeDetails[index].Check = true;
                Refesh();
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        private void Refesh()
        {
            listpage.ItemsSource = vm.OrderExchageDetailModel.ExchangeDetails;
            // The total is the sum of Qty times the parsed Price text, formatted to two decimals.
            // For example, 2 × "3.5" plus 1 × "4" gives "11.00".
            vm.OrderExchageDetailModel.TotalPrice = vm.OrderExchageDetailModel.ExchangeDetails.Sum(x => x.Qty * double.Parse(x.Price)).ToString("F2");
            // This is a ceiling division. With 17 rows and a PageSize of 8, 16 / 8 + 1 gives 3.
            // With 0 rows, integer division truncates -1 / 8 to 0, so the page count is 1.
            vm.TotalPage = (vm.OrderExchageDetailModel.ExchangeDetails.Count - 1) / listpage.PageSize + 1;
            if (vm.OrderExchageDetailModel.ExchangeDetails.Count > 0)
            {
                var item = vm.OrderExchageDetailModel.ExchangeDetails.FirstOrDefault(x => x.Check);
                if (item != null)
                {
                    // This is the one-based page of the checked row. Index 9 with a PageSize of 8
                    // gives 9 / 8 + 1 = 2.
                    int page = vm.OrderExchageDetailModel.ExchangeDetails.IndexOf(item) / listpage.PageSize + 1;
                    listpage.PageIndexAction?.Invoke(page);
                    vm.CurrentPage = page;
                }
                // A non-empty list shows the list panel. An empty list falls back to the keyboard
                // panel.
                SetVis(false);
            }
            else
            {
                SetVis(true);
            }
        }

        /// <summary>
        /// 减数量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bdSub_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var rtbtn = sender as FrameworkElement;
            var context = rtbtn.DataContext;

            var good = context as OrderGoodsEntry;
            if (good != null)
            {
                vm.OrderExchageDetailModel.ExchangeDetails.ForEach(o => o.Check = false);

                // The clicked row is matched back to the list by ItemId, taking the first match,
                // and that entry becomes the checked row.
                var exitem = vm.OrderExchageDetailModel.ExchangeDetails.FirstOrDefault(o => o.ItemId == good.ItemId);
                if (exitem == null)
                {
                    return;
                }
                else
                {
                    exitem.Check = true;
                }
                // The quantity never drops below 1. Pressing minus at 1 only selects the row.
                if (exitem.Qty > 1)
                {
                    exitem.Qty--;
                }
                Refesh();
            }
        }
        /// <summary>
        /// 加数量
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void bdAdd_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var rtbtn = sender as FrameworkElement;
            var context = rtbtn.DataContext;
            var good = context as OrderGoodsEntry;
            if (good != null)
            {
                vm.OrderExchageDetailModel.ExchangeDetails.ForEach(o => o.Check = false);

                var exitem = vm.OrderExchageDetailModel.ExchangeDetails.FirstOrDefault(o => o.ItemId == good.ItemId);
                if (exitem == null)
                {
                    return;
                }
                else
                {
                    exitem.Check = true;
                }

                exitem.Qty++;
                Refesh();
            }
        }
        /// <summary>
        /// 删除某一条菜品
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void delete_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Deletes the checked row and then checks a neighbour, so that Delete can be pressed
            // again. With 3 rows, deleting index 0 checks the row that moves into index 0.
            // Deleting index 2, the last row, checks index 1.
            var olditem = vm.OrderExchageDetailModel.ExchangeDetails.FirstOrDefault(x => x.Check);
            if (olditem != null)
            {
                int index = vm.OrderExchageDetailModel.ExchangeDetails.IndexOf(olditem);
                // This is captured before Remove, because after the removal the old index equals
                // Count and would be out of range.
                var isLast = vm.OrderExchageDetailModel.ExchangeDetails.Count - 1 == index;
                vm.OrderExchageDetailModel.ExchangeDetails.Remove(olditem);
                //选中下一条
                if (vm.OrderExchageDetailModel.ExchangeDetails.Count > 0)
                {
                    if (isLast)
                    {
                        index--;
                    }
                    vm.OrderExchageDetailModel.ExchangeDetails[index].Check = true;
                }
                Refesh();
            }
        }


        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clearing the text raises TextChanged when the box held text, and that can open the
            // keyboard panel.
            txt.Text = "";
        }

        private void bdPage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Source is FrameworkElement fe)
            {
                var type = fe.Tag?.ToString();
                bool isSetImg = true;
                if (type == "up")
                {
                    listpage.UpAction();
                    // When the pager is already at the first page, or at the last page for "down",
                    // the selection is left alone.
                    if (vm.CurrentPage == 1)
                    {
                        isSetImg = false;
                    }
                }
                else if (type == "down")
                {
                    listpage.DownAction();
                    if (vm.CurrentPage == vm.TotalPage)
                    {
                        isSetImg = false;
                    }
                }
                vm.CurrentPage = listpage.CurPage;
                // This is the index of the row checked after paging. Page 3 gives (3 - 1) * 8 =
                // 16.
                var i = (vm.CurrentPage - 1) * 8;
                if (isSetImg)
                {
                    vm.OrderExchageDetailModel.ExchangeDetails.ForEach(o => o.Check = false);
                    vm.OrderExchageDetailModel.ExchangeDetails[i].Check = true;
                    Refesh();
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Toggles between the keyboard panel and the list panel. Other visibility states are
        /// ignored.
        /// </summary>
        private void keyboardbg_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            switch (keyboard.Visibility)
            {
                case System.Windows.Visibility.Visible:
                    SetVis(false);
                    break;
                case System.Windows.Visibility.Collapsed:
                    SetVis(true);
                    break;
            }
        }

        private void txt_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void txt_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// flag true opens the keyboard panel, but only when the view model enables the virtual
        /// keyboard. Focus still moves to the search box either way. flag false shows the list,
        /// plus the no-data tip when the list is empty.
        /// </summary>
        private void SetVis(bool flag, bool selectAll = true)
        {
            if (flag)
            {
                if (vm?.IsOpenVirtualKeyboard ?? false)
                {
                    keyboardbg.Source = Application.Current.Resources["KeyBoardDownIcon"] as ImageSource;
                    keyboard.Visibility = Visibility.Visible;
                    conent.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                keyboardbg.Source = Application.Current.Resources["KeyBoardUpIcon"] as ImageSource;
                keyboard.Visibility = Visibility.Collapsed;
                conent.Visibility = Visibility.Visible;
                noDataTip.Visibility = Visibility.Collapsed;
                if (vm.OrderExchageDetailModel.ExchangeDetails.Count <= 0)
                {
                    noDataTip.Visibility = Visibility.Visible;
                }
            }

            txt.Focus();
            // Callers reacting to typing pass false, because selecting all would let the next
            // keystroke replace what was already typed.
            if (selectAll)
            {
                txt.SelectAll();
            }
        }

        private void Btn_Save_Click(object sender, RoutedEventArgs e)
        {
            // After the exchange, focus returns to the search box with its text selected, ready
            // for the next entry.
            vm?.ExchangeCommand.Execute();
            txt.Focus();
            txt.SelectAll();
        }

        private void gdItemDetail_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (vm != null)
            {
                var rtbtn = sender as FrameworkElement;
                var item = rtbtn?.DataContext as OrderGoodsEntry;
                if (item != null)
                {
                    // Clicking a row makes it the only checked entry.
                    vm.OrderExchageDetailModel.ExchangeDetails.ForEach(x => x.Check = false);

                    item.Check = true;
                    Refesh();
                }
                e.Handled = true;
            }
        }

        private void txtQty_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var rtbtn = sender as FrameworkElement;
            var context = rtbtn.DataContext;
            var good = context as OrderGoodsEntry;
            if (good != null)
            {
                vm.OrderExchageDetailModel.ExchangeDetails.ForEach(x => x.Check = false);
                good.Check = true;
                // Opens the quantity input dialog seeded with the row's current Qty, with the
                // minimum quantity set to 1.
                vm.dialogService.ShowDialog(nameof(InputItemInfoDialog), new DialogParameters($"type=changeQty&qty={good.Qty}&regex=1&minQty=1&isShowNew=true"),
                          (dr) =>
                          {
                              // Only a Yes result applies the returned "qty" and refreshes. Any
                              // other result leaves the row unchanged apart from its selection.
                              if (dr.Result == ButtonResult.Yes)
                              {
                                  var qty = dr.Parameters.GetValue<int>("qty");
                                  good.Qty = qty;
                                  Refesh();
                              }
                          });
            }
            e.Handled = true;
        }

        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing while the list is shown switches to the keyboard panel without selecting the
            // text, so the typed characters stay.
            if (keyboard.Visibility == Visibility.Collapsed)
            {
                SetVis(true,false);
            }
        }

        private void txt_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking the search box opens the keyboard panel and keeps the caret where the user
            // clicked.
            SetVis(true, false);
        }

        
    }
}
