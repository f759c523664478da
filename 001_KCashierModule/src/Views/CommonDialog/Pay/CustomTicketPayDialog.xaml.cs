/*
 * Code-behind for a dialog with a ticket box next to a main input box. On load it passes itself to
 * the view model's LoadMethod and focuses whichever box the model's IsticketFoucus flag selects.
 * The view model's CheckData controls leaving the main box. If it fails, Tab does not move focus,
 * and focusing the ticket box sends focus back to the main box.
 */
namespace K.CashierModule.Views.CommonDialog.Pay
{
    using K.CashierModule.ViewModels.CommonDialog.Pay;
    using K.Core.Definition;
    using K.Model.Responses;
    using J.Wpf.Services.Dialogs;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>扫描判券</summary>
    public partial class CustomTicketPayDialog : UserControl
    {
        private CustomTicketPayDialogViewModel vm = null;

        /// <summary>构造</summary>
        public CustomTicketPayDialog() => this.InitializeComponent();

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is CustomTicketPayDialogViewModel model)
            {
                this.vm = model;
                model.LoadMethod(this);
                if (model.CustomTicketPayDialogModel.IsticketFoucus)
                {
                    this.txtticket.Focus();
                    this.txtticket.SelectAll();
                }
                else
                {
                    this.txt.Focus();
                    this.txt.SelectAll();
                }
            }
        }

        /// <summary>拦截焦点</summary>
        /// <param name="e">键盘参数</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if ((e.Key == System.Windows.Input.Key.Tab) && this.txt.IsFocused)
            {
                // Tab is swallowed only when the check fails; if it passes, normal focus movement
                // goes ahead.
                if (!this.vm.CheckData())
                {
                    e.Handled = true;
                }
            }

            base.OnKeyDown(e);
        }

        private void txt_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (this.vm != null)
            {
                // Any edit to the main box clears the tip text, so a message from an earlier check
                // disappears once the value changes.
                this.vm.CustomTicketPayDialogModel.TipTxt = "";
            }
        }

        private void txtticket_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!this.vm.CheckData())
            {
                // Moving focus back to txt also triggers txt_GotFocus, which switches the keyboard
                // type.
                this.txt.Focus();
                this.txt.SelectAll();
            }
        }

        private void txt_GotFocus(object sender, RoutedEventArgs e)
        {
            // The keyboard type is switched each time the main box gets focus, however the focus
            // arrived.
            this.vm?.ChangeKeyBoradType(true);
            this.txt.Focus();
            this.txt.SelectAll();
        }
    }
}
