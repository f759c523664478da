/*
 * Connects the multi-currency dialog to its view model. On load it applies AutoControl to the grid
 * and focuses the text box with its text selected, and its key handler turns keys into view model
 * commands. Return confirms, Escape closes, Left and Right page through the list, and Up and Down
 * move the selection. These keys and Tab are all marked handled in the preview phase, so the text
 * box never receives them.
 */
using J.Wpf.Services.Dialogs;
using K.CashierModule.ViewModels.CommonDialog.Pay;
using K.Controls.Properties;
using NLog;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace K.CashierModule.Views.CommonDialog.Pay
{
    /// <summary>
    /// MultiCurrencyDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MultiCurrencyDialog : UserControl
    {
        public MultiCurrencyDialog()
        {
            InitializeComponent();
        }

        MultiCurrencyDialogViewModel vm;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            K.Controls.Controls.AutoControl.Apply(grid);
            if (this.DataContext is MultiCurrencyDialogViewModel vm)
            {
                this.vm = vm;
                textbox.Focus();
                textbox.SelectAll();
            }
        }

        /// <summary>
        /// 监听键盘事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                e.Handled = true;
            }
            if (e.Key == Key.Return)
            {
                vm?.OKCmd.Execute();
                e.Handled = true;
            }
            if (e.Key == Key.Escape)
            {
                vm?.CloseCmd.Execute();
                e.Handled = true;
            }
            if (e.Key == Key.Left || e.Key == Key.Right)
            {
                // Forwards the arrow key to the pagination control's own handler, passing no
                // sender.
                pagination.Pagination_PreviewKeyUp(null, e);
                e.Handled = true;
            }
            if (e.Key == Key.Up)
            {
                if (vm.DataModel.ListCurrency?.Count > 0)
                {
                    // The direction is stored in hotOperate before the command runs; with an empty
                    // or null list nothing moves, but the key is still swallowed.
                    vm.hotOperate = "up";
                    vm.UpDownGoodsItemCmd.Execute();
                }
                e.Handled = true;
            }
            if (e.Key == Key.Down)
            {
                if (vm.DataModel.ListCurrency?.Count > 0)
                {
                    vm.hotOperate = "down";
                    vm.UpDownGoodsItemCmd.Execute();
                }
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
    }
}
