/*
 * Connects the voucher payment dialog to its view model. On load it calls LoadData and focuses the
 * entry box with all text selected, so typing replaces it, and each edit clears the tip.
 */
using J.Wpf.Services.Dialogs;
using K.CashierModule.ViewModels.CommonDialog.Pay;
using K.Controls.Properties;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace K.CashierModule.Views.CommonDialog.Pay
{
    /// <summary>
    /// VoucherPayDialog.xaml 的交互逻辑
    /// </summary>
    public partial class VoucherPayDialog : UserControl
    {
        public VoucherPayDialog()
        {
            InitializeComponent();
        }
        VoucherPayDialogViewModel vm;
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is VoucherPayDialogViewModel vm)
            {
                this.vm = vm;
                vm.LoadData();
                txt.Focus();
                txt.SelectAll();
            }
        }

        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Empties the tip on every edit.
            vm.VoucherPayDialogModel.TipTxt = "";
        }
    }
}
