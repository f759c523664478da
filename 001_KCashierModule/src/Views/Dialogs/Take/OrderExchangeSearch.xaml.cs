/*
 * Search dialog where the user types in txt, optionally with an on-screen keyboard, runs a query
 * and picks one result line from a paged list. The searchPending flag and the keyboard's
 * visibility decide what Enter does. Typing marks a search pending and opens the keyboard. A
 * completed search clears the flag, hides the keyboard and shows the list. The selection is the
 * Check flag on the ExchangeDetails entries, moved by clicks, arrow keys and page buttons, and
 * focus returns to the text box after most actions so the user can keep typing.
 */
using K.Controls.Controls;
using K.Core.Tools;
using K.CashierModule.Models.Dialogs.Take;
using K.CashierModule.ViewModels.Dialogs.Take;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Linq;
using System.Windows.Controls.Primitives;

namespace K.CashierModule.Views.Dialogs.Take
{
    /// <summary>
    /// OrderExchangeSearch.xaml 的交互逻辑
    /// </summary>
    public partial class OrderExchangeSearch : UserControl
    {
        private OrderExchageSearchViewModel vm;
        /// <summary>
        /// True once the text has changed since the last search; while true, Enter searches instead
        /// of confirming.
        /// </summary>
        private bool searchPending;
        public OrderExchangeSearch()
        {
            InitializeComponent();
        }
        /// <summary>
        /// 窗口载入事件
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            var _vm = DataContext as OrderExchageSearchViewModel;
            if (_vm != null)
            {
                this.vm = _vm;
                _vm.LoadData();
                txt.Focus();
                txt.SelectAll();
                // If loading already produced results, the list is shown instead of the keyboard
                // and the current text counts as already searched.
                if (_vm.OrderExchageSearchModel.ExchangeDetails.Count > 0)
                {
                    SetVis(false);
                    listpage.ItemsSource = _vm.OrderExchageSearchModel.ExchangeDetails;
                    searchPending = false;
                }
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (vm == null)
            {
                return;
            }
            switch (e.Key)
            {
                case Key.Return:
                    // While the keyboard is showing, or the search text changed since the last
                    // search, Enter runs the search. Otherwise it confirms the selected line.
                    // An empty search text is ignored.
                    if (keyboard.Visibility == Visibility.Visible || searchPending)
                    {
                        if (!string.IsNullOrEmpty(vm.SearchStr))
                        {
                            vm.QuerryItemCommand.Execute();
                            // Rebinds after the query so the list shows the new results.
                            listpage.ItemsSource = vm.OrderExchageSearchModel.ExchangeDetails;
                            SetVis(false);
                            searchPending = false;
                        }
                    }
                    else
                    {
                        vm.OkCommand.Execute();
                    }
                    e.Handled = true;
                    break;
                case Key.Escape:
                    vm.CloseCommand.Execute();
                    e.Handled = true;
                    break;
                // Up and Down are marked handled in this preview handler so the text box does not
                // also act on them.
                case Key.Down:
                    ChoiseAction(e.Key);
                    e.Handled = true;
                    break;
                case Key.Up:
                    ChoiseAction(e.Key);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// 上下选择
        /// </summary>
        private void ChoiseAction(Key key)
        {
            // The current position is the first checked entry; if none is checked, Up and Down do
            // nothing.
            OrderGoodsEntry good = vm.OrderExchageSearchModel.ExchangeDetails.FirstOrDefault(x => x.Check == true);
            if (good != null)
            {
                int index = vm.OrderExchageSearchModel.ExchangeDetails.IndexOf(good);
                if (key == Key.Down)
                {
                    if ((vm.OrderExchageSearchModel.ExchangeDetails.Count - 1) == index)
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

                CommHelper.ForEach(vm.OrderExchageSearchModel.ExchangeDetails, item =>
                {
                    item.Check = false;
                });

                vm.OrderExchageSearchModel.ExchangeDetails[index].Check = true;

                // 1-based page from the 0-based index: with PageSize 8, index 9 gives 9 / 8 + 1 =
                // 2.
                int curpage = index / listpage.PageSize + 1;
                listpage.PageIndexAction?.Invoke(curpage);
                vm.CurrentPage = curpage;
                // Focus returns to the text box with its text selected, so the next keystroke
                // replaces the search text.
                txt.Focus();
                txt.SelectAll();
            }
        }

        /// <summary>
        /// 设置显示隐藏
        /// </summary>
        private void SetVis(bool flag , bool selectAll = true)
        {
            if (flag)
            {
                // The keyboard opens only when IsOpenVirtualKeyboard is true; when it is false or
                // vm is null, a true flag changes nothing but focus.
                if (vm?.IsOpenVirtualKeyboard ?? false)
                {
                    keyboardbg.Source = Application.Current.Resources["KeyBoardDownIcon"] as ImageSource;
                    keyboard.Visibility = Visibility.Visible;
                    // Hidden, not Collapsed, so the list keeps its layout space while the keyboard
                    // is shown.
                    listpage.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                keyboardbg.Source = Application.Current.Resources["KeyBoardUpIcon"] as ImageSource;
                keyboard.Visibility = Visibility.Collapsed;
                listpage.Visibility = Visibility.Visible;
            }

            txt.Focus();
            // Callers pass false while the user is typing or clicking in the box, so the caret is
            // not replaced by a full selection.
            if (selectAll)
                txt.SelectAll();
        }

        private void txt_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void txt_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 清空搜索框
        /// </summary>
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Setting Text raises TextChanged, which marks a search pending and opens the
            // keyboard.
            txt.Text = "";
        }

        /// <summary>
        /// 点击键盘隐藏图标
        /// </summary>
        private void keyboardbg_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only Visible and Collapsed act, and the code here only ever sets the keyboard to one
            // of those two.
            switch (keyboard.Visibility)
            {
                case Visibility.Visible:
                    SetVis(false);
                    break;
                case Visibility.Collapsed:
                    SetVis(true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 点击具体订单项
        /// </summary>
        private void gdItemDetail_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (vm != null)
            {
                FrameworkElement temp = sender as FrameworkElement;
                if (temp != null)
                {
                    OrderGoodsEntry good = temp.DataContext as OrderGoodsEntry;
                    if (good != null)
                    {
                        CommHelper.ForEach(vm.OrderExchageSearchModel.ExchangeDetails, item =>
                        {
                            item.Check = false;
                        });
                        good.Check = true;
                    }
                }
                e.Handled = true;
            }
            // Focus returns to the text box even when vm is null.
            txt.Focus();
            txt.SelectAll();
        }

        /// <summary>
        /// 向上下按钮
        /// </summary>
        private void bdPage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement temp = e.Source as FrameworkElement;
            if (temp != null)
            {
                string tg = temp.Tag?.ToString();
                var flag = true;

                if (tg == "up")
                {
                    listpage.UpAction();

                    // vm.CurrentPage still holds the page from before the click, so pressing up on
                    // the first page keeps the current check.
                    if (vm.CurrentPage == 1)
                    {
                        flag = false;
                    }
                }
                else if (tg == "down")
                {
                    listpage.DownAction();

                    if (vm.CurrentPage == vm.TotalPage)
                    {
                        flag = false;
                    }
                }

                vm.CurrentPage = listpage.CurPage;
                // Index of the first entry on the page: page 2 with PageSize 8 gives (2 - 1) * 8 =
                // 8.
                var index = (vm.CurrentPage - 1) * listpage.PageSize;

                if (flag)
                {
                    CommHelper.ForEach(vm.OrderExchageSearchModel.ExchangeDetails, o =>
                    {
                        o.Check = false;
                    });

                    vm.OrderExchageSearchModel.ExchangeDetails[index].Check = true;
                }

                e.Handled = true;
            }
        }

        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any change, including clearing the box, marks a search pending.
            searchPending = true;
            if (keyboard.Visibility == Visibility.Collapsed)
            {
                SetVis(true, false);
            }
        }

        private void txt_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking in the box opens the keyboard when allowed, without selecting all the text,
            // so the caret stays where the user clicked.
            SetVis(true, false);
        }
    }
}
