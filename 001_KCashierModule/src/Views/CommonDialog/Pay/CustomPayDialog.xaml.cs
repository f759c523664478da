/*
 * Code-behind for a custom payment dialog. On load it stores the CustomPayDialogViewModel and
 * focuses and selects the input box, and each edit to that box clears the model's tip text and
 * resets the view model's IsScan flag.
 */
namespace K.CashierModule.Views.CommonDialog.Pay
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using K.CashierModule.ViewModels.CommonDialog.Pay;
    using K.Controls.Controls;
    using K.Core.Definition;
    using K.Model.Responses;

    /// <summary>自定义支付窗口</summary>
    public partial class CustomPayDialog : UserControl
    {
        private CustomPayDialogViewModel vm = null;

        /// <summary>构造</summary>
        public CustomPayDialog() => this.InitializeComponent();

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is CustomPayDialogViewModel model)
            {
                this.vm = model;
            }

            // Focus is set even without a matching view model, so the input is ready for typing as
            // soon as the dialog appears.
            this.txt.Focus();
            this.txt.SelectAll();
        }

        /// <summary>拦截按键事件</summary>
        /// <param name="e">键盘事件</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
        }

        private void txt_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (this.vm != null)
            {
                this.vm.CustomPayDialogModel.TipTxt = "";
                this.vm.IsScan = false;
            }
        }
    }
}
