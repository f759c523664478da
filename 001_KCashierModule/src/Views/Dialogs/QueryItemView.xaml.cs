/*
 * Hosts the goods query dialog. On load it sizes the grid, focuses itself and runs the view
 * model's load command with the view. It then binds hotkeys that drive the view model's query,
 * selection, stock and purchase commands and the pager control. Keys reach those bindings through
 * OnPreviewKeyDown, which passes each key's integer value to QuickKeyManager under this view's
 * type.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Definition;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// QueryItemView.xaml 的交互逻辑
    /// </summary>
    public partial class QueryItemView : UserControl
    {
        public QueryItemView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is QueryItemViewModel vm)
            {
                Focusable = true;
                Focus();
                vm.LoadCmd.Execute(this);
                loadAction(vm);
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(e.Key)))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Esc closes, Up and Down move through the goods found, Left and Right turn their page, F5 shows
        /// the stock, F12 shows or hides the keyboard; Enter queries a new
        /// text and buys the chosen goods once the text has been queried (LastTimeStr).
        /// </summary>
        private void loadAction(QueryItemViewModel vm)
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryItemView_Close, delegate { vm.CloseCmd.Execute(); });
            // The commands run with no argument, so the direction goes through hotOperate, which
            // is set just before each run.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryItemView_Up, delegate { vm.hotOperate = "up"; vm.UpDownGoodsItemCmd.Execute(); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryItemView_Down, delegate { vm.hotOperate = "down"; vm.UpDownGoodsItemCmd.Execute(); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryItemView_Stock, delegate { vm.ViewStockCmd.Execute(); });
            // The pager's own previous and next click handlers are called with a null sender and
            // null args, so the page turns as if its button had been clicked.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryItemView_Left, delegate { pagination.ButtonPrev_OnClick(null, null); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryItemView_Right, delegate { pagination.ButtonNext_OnClick(null, null); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryItemView_SetViewState, delegate { vm.DataModel.ShowKeyboard = !vm.DataModel.ShowKeyboard; });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryItemView_Ok, delegate
            {
                // Enter buys only when the box still holds the text last queried and a goods row
                // is current. For example, typing a new code and pressing Enter queries it, and a
                // second Enter with no change buys the chosen goods.
                if (vm.DataModel.BarCode == vm.LastTimeStr && vm.DataModel.CurrentItem != null)
                    vm.ItemBuyCmd.Execute();
                else
                    vm.QueryItemCmd.Execute();
            });
        }
    }
}
