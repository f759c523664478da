/*
 * Connects XddPayDialog to its view model. The dialog has an input box and, when IsShowPayRealAmt
 * is set, a paid-amount box. Tab moves focus between the two. Before focus can leave the amount
 * box, by Tab or by clicking the input box, the amount is checked against the owed sum. A failed
 * check sets ErrorPayAmt, shows a tip dialog and puts focus back in the amount box. ErrorPayAmt is
 * cleared only by editing the amount, and IsShowTip is cleared on edits handled by
 * txt_TextChanged.
 */
using J.Wpf.Services.Dialogs;
using K.Core.Common;
using K.CashierModule.ViewModels.CommonDialog.Pay;
using K.Controls.Properties;
using static System.Collections.Generic.Dictionary<string, string>;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using K.Service.Dtos;
using K.Controls.Controls;

namespace K.CashierModule.Views.CommonDialog.Pay
{
    /// <summary>
    /// XddPayDialog.xaml 的交互逻辑
    /// </summary>
    public partial class XddPayDialog : UserControl
    {
        public XddPayDialog()
        {
            InitializeComponent();
        }

        XddPayDialogViewModel vm;
        private void Self_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is XddPayDialogViewModel vm)
            {
                this.vm = vm;
            }
        }
        /// <summary>
        /// 监听键盘事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Only Tab is acted on, and it is always marked handled, so WPF's own focus traversal
            // never runs. With neither box focused, or with the amount box hidden, Tab does
            // nothing, and other keys pass through untouched.
            if (e.Key == Key.Tab)
            {
                if (inputTxt.IsFocused && vm?.XddPayDialogModel?.IsShowPayRealAmt == true)
                {
                    realPayTxt.Focus();
                    realPayTxt.SelectAll();
                }
                else if (realPayTxt.IsFocused)
                {
                    // To leave the amount box, the error flag must be clear, the amount and the
                    // owed sum must both parse, and the amount must be above zero and not above the
                    // owed sum. With 50 owed, 60, 0 and -5 fail while 50 passes. On failure a tip is
                    // shown and focus stays in the amount box.
                    if (vm?.XddPayDialogModel?.ErrorPayAmt == true || !double.TryParse(vm?.XddPayDialogModel?.PayRealAmt, out double payAmt) || !double.TryParse(vm?.XddPayDialogModel?.OweAmt, out double oweAmt)
                         || payAmt <= 0 || payAmt > oweAmt)
                    {
                        // A set ErrorPayAmt fails the check by itself, so pressing Tab again
                        // without editing the amount fails again.
                        vm.XddPayDialogModel.ErrorPayAmt = true;
                        // The tip dialog is described by query-string style parameters: a fail
                        // icon, a title, the message, the button text and Esc as the EnterKeyText.
                        vm.dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype={IconTypes.fail}&title={Lang.tip_modify_fail}&message={Lang.label_payamount_error}&text={Lang.bt_understand}&EnterKeyText=Esc"));
                        realPayTxt.Focus();
                        realPayTxt.SelectAll();
                    }
                    else
                    {
                        inputTxt.Focus();
                        inputTxt.SelectAll();
                    }
                }
                e.Handled = true;
            }
        }

        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm?.XddPayDialogModel?.IsShowTip == true)
                vm.XddPayDialogModel.IsShowTip = false;
        }
        private void realPayTxt_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm?.XddPayDialogModel?.ErrorPayAmt == true)
                vm.XddPayDialogModel.ErrorPayAmt = false;
        }

        private void inputTxt_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking into the input box runs the same check as Tab, but only when the amount box
            // is shown; on success the click simply lands in the input box.
            if (vm?.XddPayDialogModel?.IsShowPayRealAmt == true)
            {
                if (vm?.XddPayDialogModel?.ErrorPayAmt == true || !double.TryParse(vm?.XddPayDialogModel?.PayRealAmt, out double payAmt) || !double.TryParse(vm?.XddPayDialogModel?.OweAmt, out double oweAmt)
                     || payAmt <= 0 || payAmt > oweAmt)
                {
                    vm.XddPayDialogModel.ErrorPayAmt = true;
                    vm.dialogService.ShowDialog("TipsDialog", new DialogParameters($"icontype={IconTypes.fail}&title={Lang.tip_modify_fail}&message={Lang.label_payamount_error}&text={Lang.bt_understand}&EnterKeyText=Esc"));
                    realPayTxt.Focus();
                    realPayTxt.SelectAll();
                }
            }
        }
    }

}
