/*
 * Code-behind for a bank card payment dialog. It picks up its view model on load and then drives
 * Tab navigation between the card input box and an optional paid-amount box. Tabbing out of the
 * paid-amount box checks the amount against the owed amount. A failed check sets the model's
 * ErrorPayAmt flag, shows a "TipsDialog" through the view model's dialog service and puts focus
 * back on the paid-amount box. Typing in either box clears that box's error flag, so an old flag
 * does not keep blocking a corrected value.
 */
namespace K.CashierModule.Views.CommonDialog.Pay
{
    using K.CashierModule.ViewModels.CommonDialog.Pay;
    using K.Core.Definition;
    using J.Wpf.Services.Dialogs;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using K.Controls.Properties;

    /// <summary>银行卡支付</summary>
    public partial class BankPayDialog : UserControl
    {
        /// <summary>
        /// Set only in Self_Loaded, and only when the DataContext is a BankPayDialogViewModel;
        /// until then the null-conditional checks below evaluate to false.
        /// </summary>
        private BankPayDialogViewModel vm = null;

        /// <summary>构造</summary>
        public BankPayDialog() => this.InitializeComponent();

        private void Self_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is BankPayDialogViewModel model)
            {
                this.vm = model;
            }
        }

        /// <summary>拦截键盘事件</summary>
        /// <param name="e">键盘参数</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Only Tab is intercepted, and every Tab press is marked handled at the end, so focus
            // moves only where this method sends it.
            if (e.Key == Key.Tab)
            {
                if (this.txt.IsFocused)
                {
                    // The jump to the paid-amount box happens only when that box is shown;
                    // otherwise Tab in the card box leaves focus where it is.
                    if (this.vm?.BankPayDialogModel?.IsShowPayRealAmt == true)
                    {
                        this.realPayTxt.Focus();
                        this.realPayTxt.SelectAll();
                    }
                }
                else if (this.realPayTxt.IsFocused)
                {
                    // The paid amount is rejected when a previous error is still flagged, either
                    // text fails to parse as a double, it is zero or negative, or it exceeds the owed amount;
                    // for example, 120 paid against 100 owed fails, while 100 against 100 passes.
                    if ((this.vm?.BankPayDialogModel?.ErrorPayAmt == true) || !double.TryParse(this.vm?.BankPayDialogModel?.PayRealAmt, out double _realPayDoub) || !double.TryParse(this.vm?.BankPayDialogModel?.OweAmt, out double _oweAmt) || (_realPayDoub <= 0) || (_realPayDoub > _oweAmt))
                    {
                        this.vm.BankPayDialogModel.ErrorPayAmt = true;
                        // The title, message and button text come from the localized Lang
                        // resources, joined as key=value pairs separated by &.
                        this.vm.dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.tip_modify_fail}&message={Lang.label_payamount_error}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
                        this.realPayTxt.Focus();
                        this.realPayTxt.SelectAll();
                    }
                    else
                    {
                        // A valid amount sends focus back to the card box, so Tab alternates
                        // between the two boxes.
                        this.txt.Focus();
                        this.txt.SelectAll();
                    }
                }

                // This runs even when neither box has focus, so Tab is swallowed for the whole
                // dialog.
                e.Handled = true;
            }
        }

        private void txt_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (this.vm?.BankPayDialogModel?.IsError == true)
            {
                // Clearing both the model's IsError and the view model's IsPayError hides the card
                // error as soon as the cashier edits the input.
                this.vm.BankPayDialogModel.IsError = false;
                this.vm.IsPayError = false;
            }
        }

        private void realPayTxt_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (this.vm?.BankPayDialogModel?.ErrorPayAmt == true)
            {
                this.vm.BankPayDialogModel.ErrorPayAmt = false;
            }
        }

        private void txt_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.vm?.BankPayDialogModel?.IsShowPayRealAmt == true)
            {
                // This applies the same rule as the Tab check, here on a click in the card box. An
                // empty or "0" PayRealAmt fails, while "80" against an OweAmt of "100" passes and
                // leaves focus where the click put it.
                if ((this.vm?.BankPayDialogModel?.ErrorPayAmt == true) || !double.TryParse(this.vm?.BankPayDialogModel?.PayRealAmt, out double _realPayDoub) || !double.TryParse(this.vm?.BankPayDialogModel?.OweAmt, out double _oweAmt) || (_realPayDoub <= 0) || (_realPayDoub > _oweAmt))
                {
                    this.vm.BankPayDialogModel.ErrorPayAmt = true;
                    this.vm.dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype=fail&title={Lang.tip_modify_fail}&message={Lang.label_payamount_error}&text={Lang.bt_understand}&EnterKeyText=Esc"), null);
                    this.realPayTxt.Focus();
                    this.realPayTxt.SelectAll();
                }
            }
        }
    }
}
