/*
 * Takes a whole-order discount. On load it keeps the view model, installs a step-status callback
 * and focuses the discount box with its text selected. Enter starts a check and Escape closes. The
 * callback submits only after a check that Enter started and that leaves the submit option shown.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// WholeOrderDiscountView.xaml 的交互逻辑
    /// </summary>
    public partial class WholeOrderDiscountView : UserControl
    {
        private WholeOrderDiscountViewModel vm;

        /// <summary>
        /// 回车发起的校验通过后即提交
        /// </summary>
        private bool summitOnCheck;

        public WholeOrderDiscountView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is WholeOrderDiscountViewModel vm)
            {
                this.vm = vm;
                vm.StepStatusChanged = () =>
                {
                    if (summitOnCheck && vm.DataModel.ShowSummit)
                    {
                        vm.SummitCommand.Execute();
                    }
                    // The flag is cleared on every callback, so only the first status change after
                    // Enter can submit.
                    summitOnCheck = false;
                };
                txtDiscount.Focus();
                txtDiscount.SelectAll();
            }
        }

        /// <summary>
        /// 回车校验输入的折扣，通过后提交；Esc 关闭
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (vm != null && e.Key == Key.Return)
            {
                summitOnCheck = true;
                // ShowSummit is reset before the check, so a value left over from an earlier check
                // cannot trigger submission.
                vm.DataModel.ShowSummit = false;
                vm.CheckCommond.Execute();
                e.Handled = true;
            }
            else if (vm != null && e.Key == Key.Escape)
            {
                vm.CloseCommand.Execute();
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
