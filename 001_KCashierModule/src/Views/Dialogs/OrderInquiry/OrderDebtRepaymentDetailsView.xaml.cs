/*
 * Code-behind for the debt repayment details dialog. On load it focuses itself and binds the
 * reprint and close quick keys to the view model's commands. Key presses go through the shared
 * quick-key manager, and key releases reach the pager only while the payment page is shown.
 */
using K.CashierModule.ViewModels.Dialogs.OrderInquiry;
using K.Controls.Controls;
using K.Core.Definition;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs.OrderInquiry
{
    /// <summary>
    /// OrderDebtRepaymentDetailsView.xaml 的交互逻辑
    /// </summary>
    public partial class OrderDebtRepaymentDetailsView : UserControl
    {
        private OrderDebtRepaymentDetailsViewModel vm;
        public OrderDebtRepaymentDetailsView()
        {
            InitializeComponent();
        }

        private void Self_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            this.Focusable = true;
            this.Focus();

            // Quick keys are registered only when the data context is this view model. Otherwise
            // vm stays null and key releases are never forwarded.
            if (this.DataContext is OrderDebtRepaymentDetailsViewModel)
            {
                vm = (OrderDebtRepaymentDetailsViewModel)this.DataContext;

                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderDebtRepaymentDetailsView_Reprint, () => vm?.RePrintCmd.Execute());
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderDebtRepaymentDetailsView_Close, () => vm?.CloseCmd.Execute());
            }
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // For Alt combinations WPF reports Key.System and puts the pressed key in SystemKey.
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            // A true result from the manager marks the event handled, so it goes no further.
            bool value = QuickKeyManager.Instance.Exec(this.GetType(), System.Convert.ToInt32(key), null);
            if (value)
                e.Handled = true;
        }

        private void Self_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (vm?.DataModel.IsShowPayPage ?? false)
                paginaControl.Pagination_PreviewKeyUp(sender, e);
        }
    }
}
