/*
 * Hosts the voucher payment failure dialog and routes shortcut keys through the shared
 * QuickKeyManager. On load it applies the grid, takes focus, registers close and confirm actions
 * for this view, and keeps the view model from DataContext. Each previewed key is then offered to
 * the manager for this view type.
 */
using K.CashierModule.ViewModels;
using K.Controls.Controls;
using K.Core.Definition;
using K.Model;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace K.CashierModule.Views
{
    /// <summary>
    /// VoucherPayFailView.xaml 的交互逻辑
    /// </summary>
    public partial class VoucherPayFailView : UserControl
    {
        VoucherPayFailViewModel vm;
        public VoucherPayFailView()
        {
            this.InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // When Alt is held, WPF reports Key.System and puts the pressed key in SystemKey, so
            // this picks the key the user actually pressed.
            var eKey = e.Key == Key.System ? e.SystemKey : e.Key;
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(eKey)))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        private void AddKeyAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VoucherPayFailView_Close, () =>
            {
                // The vm field is read when the shortcut fires, not when it is registered, so
                // assigning vm after this registration on load still works; until then the null
                // check skips the call.
                vm?.CloseCommand.Execute();
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VoucherPayFailView_Sure, () =>
            {
                vm?.OkCommand.Execute();
            });
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            grid.Apply();
            this.Focusable = true;
            this.Focus();
            AddKeyAction();
            var arg = this.DataContext as VoucherPayFailViewModel;
            if (arg != null)
            {
                vm = arg;
            }
        }
    }
}
