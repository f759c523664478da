/*
 * Code-behind for a gift payment dialog. On load it stores the view model, calls LoadData, and
 * then focuses either the custom input or the main input depending on the model's IsCustom flag.
 * F1 runs QueryVipCommand only when IsShowVip is set. Editing either box hides the tip and clears
 * its text.
 */
namespace K.CashierModule.Views.CommonDialog.Pay
{
    using K.CashierModule.ViewModels.CommonDialog.Pay;
    using K.Controls.Controls;
    using K.Core.Definition;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>赠送支付</summary>
    public partial class GfitPayDialog : UserControl
    {
        private GfitPayDialogViewModel vm = null;

        /// <summary>构造</summary>
        public GfitPayDialog() => this.InitializeComponent();

        /// <summary>拦截键盘</summary>
        /// <param name="e">键盘参数</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.F1)
            {
                if (this.vm.GiftPayDialogModel.IsShowVip)
                {
                    this.vm.QueryVipCommand.Execute();
                }

                // F1 is marked handled whether or not IsShowVip is set, so it never reaches other
                // handlers in this dialog.
                e.Handled = true;
            }

            base.OnPreviewKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is GfitPayDialogViewModel model)
            {
                this.vm = model;
                // LoadData runs before the focus choice, so IsCustom is read after loading has had
                // a chance to set it.
                model.LoadData();
                if (model.GiftPayDialogModel.IsCustom)
                {
                    this.txtCustom.Focus();
                    this.txtCustom.SelectAll();
                }
                else
                {
                    this.txt.Focus();
                    this.txt.SelectAll();
                }
            }
        }

        private void txt_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (this.vm != null)
            {
                // Both text boxes reset the same two fields, so a tip shown for either input
                // disappears when either box is edited.
                this.vm.GiftPayDialogModel.IsShowTip = false;
                this.vm.GiftPayDialogModel.TipTxt = "";
            }
        }

        private void txtCustom_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (this.vm != null)
            {
                this.vm.GiftPayDialogModel.IsShowTip = false;
                this.vm.GiftPayDialogModel.TipTxt = "";
            }
        }
    }
}
