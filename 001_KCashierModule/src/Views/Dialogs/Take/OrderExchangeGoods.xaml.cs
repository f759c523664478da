/*
 * Shows a paged list of exchange goods, with a second paged list of the detail entries for
 * whichever good is checked. The Loaded handler takes the view model from DataContext, loads the
 * data, binds both lists and shows the first good's details. Mouse clicks, arrow keys and the page
 * buttons all clear Check on every good and then set it on one. They also rebind the detail list
 * to that good and keep vm.CurrentPage in step with the outer pager. Enter runs the exchange
 * command on the checked good, and Escape closes the dialog.
 */
using K.Controls.Controls;
using K.Core.Tools;
using K.CashierModule.Models.Dialogs.Take;
using K.CashierModule.ViewModels.Dialogs.Take;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;

namespace K.CashierModule.Views.Dialogs.Take
{
    using ExchangeGoods = K.CashierModule.Models.Dialogs.Take.ExchangeGoods;
    /// <summary>
    /// OrderExchangeGoods.xaml 的交互逻辑
    /// </summary>
    public partial class OrderExchangeGoods : UserControl
    {
        /// <summary>
        /// Set only in Loaded, and only when DataContext is this view model type; the key handler
        /// returns early while it is null, so keys do nothing before loading.
        /// </summary>
        private OrderExchangeGoodsViewModel vm;
        public OrderExchangeGoods()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗口载入事件
        /// </summary>
        private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            AutoControl.Apply(grid);

            OrderExchangeGoodsViewModel _vm = this.DataContext as OrderExchangeGoodsViewModel;

            if (_vm != null)
            {
                this.vm = _vm;
                // Lets the view model hand keyboard focus back to the grid, so arrow and Enter
                // keys keep reaching this control after a command.
                vm.GetFocusedAction = GetFocusEvent;

                // Data is loaded before binding, so ExchangeGoods already holds the loaded goods
                // when it is bound.
                _vm.LoadData();

                listpage.ItemsSource = _vm.OrderExchangeGoodsModel.ExchangeGoods;

                // On an empty list goodall is null, the detail source becomes null and
                // SetNoDataTipStatus shows the no-data tip.
                ExchangeGoods goodall = _vm.OrderExchangeGoodsModel.ExchangeGoods.FirstOrDefault();

                listdetailpage.ItemsSource = goodall?.ExchangeDetails;
                SetNoDataTipStatus(goodall);

                grid.Focus();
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
                case Key.Escape:
                    vm.CloseCommand.Execute();
                    e.Handled = true;

                    break;
                case Key.Return:
                    // Enter reuses the button handler, which ignores its arguments; the key event
                    // is not marked handled.
                    btn_Click(null, null);
                    break;

                case Key.Down:
                case Key.Up:
                    ChoiseAction(e.Key);
                    break;

                case Key.Left:
                    // Left and Right page the detail list only; the checked good does not change.
                    listdetailpage.UpAction();
                    break;

                case Key.Right:
                    listdetailpage.DownAction();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// 上下选择
        /// </summary>
        private void ChoiseAction(Key key)
        {
            // The current position is the first checked good; if none is checked, Up and Down do
            // nothing.
            ExchangeGoods good = vm.OrderExchangeGoodsModel.ExchangeGoods.FirstOrDefault(x => x.Check);

            if (good != null)
            {
                int index = vm.OrderExchangeGoodsModel.ExchangeGoods.IndexOf(good);

                if (key == Key.Down)
                {
                    // Movement stops at either end of the list rather than wrapping.
                    if ((vm.OrderExchangeGoodsModel.ExchangeGoods.Count - 1) == index)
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

                // Every good is cleared before one is set, so only the newly chosen good stays
                // checked.
                CommHelper.ForEach(vm.OrderExchangeGoodsModel.ExchangeGoods, item =>
                {
                    item.Check = false;
                });

                vm.OrderExchangeGoodsModel.ExchangeGoods[index].Check = true;
                listdetailpage.ItemsSource = vm.OrderExchangeGoodsModel.ExchangeGoods[index].ExchangeDetails;

                // Turns the 0-based index into a 1-based page: with PageSize 5, index 7 gives 7 /
                // 5 + 1 = 2, and both the pager and vm.CurrentPage move to page 2.
                int curpage = index / listpage.PageSize + 1;
                listpage.PageIndexAction?.Invoke(curpage);
                vm.CurrentPage = curpage;
            }
        }

        /// <summary>
        /// 点击具体订单项
        /// </summary>
        private void gdItemDetail_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (vm == null)
            {
                return;
            }

            FrameworkElement temp = sender as FrameworkElement;
            // The clicked row's DataContext is the bound good; clicks whose sender carries another
            // kind of data are ignored.
            ExchangeGoods good = temp?.DataContext as ExchangeGoods;

            if (good != null)
            {
                CommHelper.ForEach(vm.OrderExchangeGoodsModel.ExchangeGoods, item =>
                {
                    item.Check = false;
                });

                good.Check = true;

                listdetailpage.ItemsSource = good.ExchangeDetails;

                SetNoDataTipStatus(good);
                // Focus goes back to the grid so the keys work again after a mouse click.
                grid.Focus();
            }
        }

        /// <summary>
        /// 设置无数据提示显示
        /// </summary>
        /// <param name="good"></param>
        private void SetNoDataTipStatus(ExchangeGoods good)
        {
            // When good is null the lifted comparison is false, so the tip becomes Visible and the
            // detail pager Collapsed.
            if (good?.ExchangeDetails.Count > 0)
            {
                noDataTip.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                noDataTip.Visibility = System.Windows.Visibility.Visible;
            }
            // The detail pager appears only when the entries overflow one page, for example 12
            // entries with a PageSize of 10.
            if (good?.ExchangeDetails.Count > listdetailpage.PageSize)
            {
                page.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                page.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 向上下按钮
        /// </summary>
        private void bdPage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement temp = e.Source as FrameworkElement;
            if (temp != null)
            {
                // The Tag of the clicked element picks the direction; any other tag leaves flag
                // true and just re-reads the pager's page.
                string tg = temp.Tag?.ToString();
                var flag = true;

                if (tg == "up")
                {
                    listpage.UpAction();

                    // vm.CurrentPage still holds the page from before the click, so pressing up on
                    // page 1 leaves the checked good as it was.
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
                // Index of the first good on the current page: page 3 gives (3 - 1) * 10 = 20.
                var index = (vm.CurrentPage - 1) * 10;

                if (flag)
                {
                    CommHelper.ForEach(vm.OrderExchangeGoodsModel.ExchangeGoods, o =>
                    {
                        o.Check = false;
                    });

                    vm.OrderExchangeGoodsModel.ExchangeGoods[index].Check = true;
                    listdetailpage.ItemsSource = vm.OrderExchangeGoodsModel.ExchangeGoods[index].ExchangeDetails;
                    SetNoDataTipStatus(vm.OrderExchangeGoodsModel.ExchangeGoods[index]);
                }

                // Marks the click handled so it goes no further up the element tree.
                e.Handled = true;
            }
        }

        /// <summary>
        /// 点击item上下按钮
        /// </summary>
        private void page_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            FrameworkElement temp = e.Source as FrameworkElement;
            if (temp != null)
            {
                string tg = temp.Tag?.ToString();
                if (tg == "left")
                {
                    listdetailpage.UpAction();
                }
                else if (tg == "right")
                {
                    listdetailpage.DownAction();
                }
            }
        }

        private void btn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The exchange runs only for a checked good whose IsVisBtn is true; otherwise Enter
            // and the button do nothing.
            ExchangeGoods good = vm.OrderExchangeGoodsModel.ExchangeGoods.FirstOrDefault(x => x.Check && x.IsVisBtn == true);
            if (good != null)
            {
                vm.ExchageCommand.Execute();
                // Rebinds after the command so the lists show the goods collection as it stands
                // after the exchange.
                listpage.ItemsSource = vm.OrderExchangeGoodsModel.ExchangeGoods;
                listdetailpage.ItemsSource = good.ExchangeDetails;
                SetNoDataTipStatus(good);
            }
        }


        private void GetFocusEvent()
        {
            grid.Focus();
        }
    }
}
