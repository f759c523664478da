/*
 * Code-behind shared by two ManualConfirmDialogViewModel types from different namespaces. On load
 * it either stores the CommonDialog one and passes itself to that model's LoadMethod, or passes
 * itself to the Dialogs model's LoadCmd. Only the first is kept in vm, so only that model has its
 * tip text cleared when the text changes.
 */
namespace K.CashierModule.Views.CommonDialog.Pay
{
    using K.CashierModule.ViewModels.CommonDialog.Pay;
    using K.Controls.Controls;
    using K.Core.Definition;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>手动核销</summary>
    public partial class ManualConfirmDialog : UserControl
    {
        private ManualConfirmDialogViewModel vm = null;

        /// <summary>构造</summary>
        public ManualConfirmDialog() => this.InitializeComponent();

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ManualConfirmDialogViewModel model)
            {
                this.vm = model;
                model.LoadMethod(this);
            }
            else if (this.DataContext is ViewModels.Dialogs.ManualConfirmDialogViewModel dialogModel)
            {
                // 扫码核销弹窗（ShowDialog）用的是 Dialogs 下的 ViewModel
                dialogModel.LoadCmd.Execute(this);
            }
        }

        private void txt_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            if (this.vm != null)
            {
                this.vm.ManualConfirmDialogModel.TipTxt = "";
            }
        }
    }
}
