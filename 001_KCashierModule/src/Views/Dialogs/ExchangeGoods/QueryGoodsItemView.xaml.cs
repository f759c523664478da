/*
 * Code-behind for a goods lookup dialog used in exchanges: on load it runs the view model's load
 * command, then either queries at once for preset search text or focuses the text box. Key presses
 * are offered to QuickKeyManager with this view's type, and LoadAction registers the dialog's
 * shortcut actions. ControlShowOrClear sets whether the virtual keyboard, goods info and message
 * are visible. Query runs the lookup on a background task and returns to the UI thread to show
 * results, and while the loading indicator is visible ControlShowOrClear does nothing.
 */
using K.Controls.Controls;
using K.CashierModule.ViewModels.Dialogs.ExChangeGoods;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Core.Definition;
using NLog;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs.ExchangeGoods
{
    /// <summary>
    /// QueryGoodsItemView.xaml 的交互逻辑
    /// </summary>
    public partial class QueryGoodsItemView : UserControl
    {
        #region Member
        private QueryGoodsItemViewModel vm;
        #endregion
        public QueryGoodsItemView()
        {
            InitializeComponent();
        }


        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            // Handled is set only when the manager reports that it ran an action, so unmapped keys
            // still reach the focused text box.
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key)))
            {
                e.Handled = true;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is QueryGoodsItemViewModel QueryGoodsItemViewModel)
            {
                this.vm = QueryGoodsItemViewModel;
                vm.LoadCommand.Execute(this);
                AutoControl.Apply(this.grid);
                this.Focusable = true;
                this.Focus();
                // Clearing the last-queried text makes the OK shortcut treat any non-null search
                // text as new, so its first press queries rather than exchanging.
                vm.LastTimeStr = null;

                // Preset search text is queried at once with the keyboard hidden; otherwise the
                // text box gets focus and the keyboard opens only if the view model asks for it.
                if (!string.IsNullOrEmpty(vm?.DataModel.Txt))
                {
                    if (QueryGoodsItemViewModel.DataModel.ShowKeyboard)
                    {
                        QueryGoodsItemViewModel.DataModel.ShowKeyboard = !QueryGoodsItemViewModel.DataModel.ShowKeyboard;
                    }
                    Query();
                }
                else
                {
                    this.txt.Focus();
                    this.txt.SelectAll();
                    if (QueryGoodsItemViewModel.IsOpenVirtualKeyboard)
                    {
                        ControlShowOrClear("0", false, false);
                    }
                }
                this.LoadAction();
            }
        }

        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing while the keyboard is hidden brings it back and hides goods info.
            if (vm != null && !vm.DataModel.ShowKeyboard)
            {
                ControlShowOrClear("0", false, false);
            }
        }

        private void txt_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ControlShowOrClear("0", false, false);
        }

        private void imageClear_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clears the search text, reopens the keyboard and selects the empty box.
            ControlShowOrClear("0", true, true);
        }

        public void LoadAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryGoodsItemView_Close, () =>
            {
                this.vm.CloseCommand.Execute();
            });

            //确认
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryGoodsItemView_OK, () =>
            {
                // OK runs the query again while the keyboard or the no-result message is showing,
                // or when the text has changed since the last query; only a settled result whose
                // item has sale_status true triggers the exchange.
                if (this.vm.DataModel.ShowKeyboard || this.message.Visibility == Visibility.Visible
                || this.vm.LastTimeStr != this.vm.DataModel.Txt)
                {
                    this.Query();
                }
                else
                {
                    if (vm?.DataModel.Item != null && vm.DataModel.Item.sale_status)
                    {
                        vm?.ItemExChangeCommand.Execute();
                    }
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryGoodsItemView_Return, () =>
            {
                this.vm.CloseCommand.Execute();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryGoodsItemView_ReturnOk, () =>
            {
            });
            //上翻
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryGoodsItemView_Up, () =>
            {
                if (vm.DataModel.Items?.Count > 0)
                {
                    // hotOperate tells UpDownGoodsItemCommand which way to move; paging is skipped
                    // when there are no items.
                    vm.hotOperate = "up";
                    vm.UpDownGoodsItemCommand.Execute();
                }
            });
            //下翻
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryGoodsItemView_Down, () =>
            {
                if (vm.DataModel.Items?.Count > 0)
                {
                    vm.hotOperate = "down";
                    vm.UpDownGoodsItemCommand.Execute();
                }
            });

        }

        /// <summary>
        /// type "0" shows the keyboard and any other value hides it; goods info shows only for "1"
        /// with items present. Example: "1" with three items hides the keyboard, shows goods info
        /// and hides the message; "0" with no items shows the message only if Msg is set.
        /// </summary>
        private void ControlShowOrClear(string type, bool isClearTxt, bool isSelectTextALL)
        {
            // Ignored while a query is running, so clicks and typing cannot change the panels
            // mid-query.
            if (this.loading.Visibility == Visibility.Visible) return;
            if (type == "0")
            {
                vm.DataModel.ShowKeyboard = true;
            }
            else
            {
                vm.DataModel.ShowKeyboard = false;
            }
            if (vm.DataModel.Items.Count > 0)
            {
                vm.DataModel.ShowGoodsInfo = type == "1" ? true : false;
                message.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                if (string.IsNullOrEmpty(vm.DataModel.Msg))
                {
                    message.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    message.Visibility = System.Windows.Visibility.Visible;
                }
                vm.DataModel.ShowGoodsInfo = false;
            }

            if (isClearTxt)
            {
                this.txt.Text = "";
            }
            this.txt.Focus();
            if (isSelectTextALL)
            {
                this.txt.SelectAll();
            }
        }

        public void Query()
        {

            if (string.IsNullOrWhiteSpace(vm.DataModel.Txt)) return;
            this.message.Visibility = System.Windows.Visibility.Hidden;
            vm.DataModel.ShowKeyboard = false;
            vm.DataModel.ShowGoodsInfo = false;
            // The other panels are hidden first, so only the loading indicator shows while the
            // lookup runs.
            this.loading.Visibility = System.Windows.Visibility.Visible;

            // The view model command executes on a worker thread; control updates go back through
            // Dispatcher.Invoke, which also blocks the task until they finish.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                vm?.QueryItemCommand.Execute();
                this.Dispatcher.Invoke(new Action(() =>
                {
                    this.loading.Visibility = System.Windows.Visibility.Collapsed;
                    this.txt.Focus();
                    this.txt.SelectAll();

                    // ListItems decides the outcome: an empty list shows the message, otherwise
                    // the title switches to the exchange-inquiry label.
                    if (vm.DataModel.ListItems.Count == 0)
                    {
                        this.message.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        vm.DataModel.Title = Lang.label_exchange_inquiry;
                        this.message.Visibility = System.Windows.Visibility.Collapsed;
                    }
                    vm.DataModel.ShowKeyboard = false;
                }));
            });
        }

        private void imageClear_PreviewMouseLeftButtonUp(object sender, RoutedEventArgs e)
        {
        }

        private void keyboardbg_Click(object sender, RoutedEventArgs e)
        {
            // Reapplies the current keyboard state rather than flipping it: shown stays shown,
            // while hidden calls with "1", which also reveals goods info when items exist; either
            // way the text is selected.
            if (vm.DataModel.ShowKeyboard)
            {
                ControlShowOrClear("0", false, true);
            }
            else
            {
                ControlShowOrClear("1", false, true);
            }
        }
    }
}
