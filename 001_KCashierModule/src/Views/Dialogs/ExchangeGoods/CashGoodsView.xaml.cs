/*
 * Keyboard handling for the goods list. On Loaded it focuses itself and registers close, confirm,
 * up and down actions with QuickKeyManager; OnPreviewKeyDown offers each key to
 * QuickKeyManager.Exec. UpDown moves the selection by one step through SelectCommand.
 */
using K.CashierModule.ViewModels.Dialogs.ExChangeGoods;
using K.Controls.Controls;
using K.Core.Definition;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs.ExchangeGoods
{
    /// <summary>
    /// CashGoodsView.xaml 的交互逻辑
    /// </summary>
    public partial class CashGoodsView : UserControl
    {
        public CashGoodsView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            Focusable = true;
            Focus();
            if (this.DataContext is CashGoodsViewModel vm)
            {
                // Esc 关闭、回车确认提货、上下选商品
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashGoodsView_Close, delegate { vm.CloseCommand.Execute(); });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashGoodsView_Return, delegate { vm.OkCommand.Execute(); });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashGoodsView_Up, delegate { UpDown(vm, -1); });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.CashGoodsView_Down, delegate { UpDown(vm, 1); });
            }
        }

        private void UpDown(CashGoodsViewModel vm, int step)
        {
            var items = vm.DataModel.Items;
            // IndexOf returns -1 when the current Item is not in Items. Down then selects the
            // first item (index 0), while Up gives -2 and does nothing.
            var index = items.IndexOf(vm.DataModel.Item) + step;
            // At either end the step falls outside the list, and the selection stays where it is.
            if (index >= 0 && index < items.Count)
            {
                vm.SelectCommand.Execute(items[index]);
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // e.Key is used as it is, so a key pressed with Alt held arrives as Key.System.
            if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(e.Key)))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
