/*
 * Code-behind for a dialog that moves a member's points into account balance, driven by keys and
 * forwarded to an IntegralDumpViewModel picked up from the DataContext on Loaded. Return either
 * resumes once the transfer is complete or submits the entered amount through the view model's
 * data service on a background task, then applies the result back on the UI thread. Escape closes,
 * F5 verifies or reprints and F10 changes, depending on IsComplete. The key and text handlers
 * share the DataModel flags IsShowWait and IsError, which gate input while a request runs and
 * after a failure.
 */
using System;
using J.Wpf.Services.Dialogs;
using K.CashierModule.ViewModels.Dialogs.Integraldump;
using K.Core.Tools;
using K.Model.Responses;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs.Integraldump
{
    /// <summary>
    /// IntegralDumpView.xaml 的交互逻辑
    /// </summary>
    public partial class IntegralDumpView : UserControl
    {
        /// <summary>
        /// Assigned only in UserControl_Loaded when the DataContext is an IntegralDumpViewModel;
        /// the handlers below dereference it without checking, so they rely on Loaded having run
        /// first.
        /// </summary>
        private IntegralDumpViewModel vm;
        public IntegralDumpView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            Controls.Controls.AutoControl.Apply(grid);

            if (DataContext is IntegralDumpViewModel vm)
            {
                this.vm = vm; 
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // While a transfer request is in flight every key is swallowed here, so Return cannot
            // submit the same amount twice.
            if (vm.DataModel.IsShowWait)
                return;

            // 捕获所有的Key事件   包括Alt、F10等按键事件
            var key = e.Key == Key.System ? e.SystemKey : e.Key;

            if (key == Key.Return)
            {
                if (vm.DataModel.IsComplete)
                {
                    vm.ResumeCmd.Execute();
                    return;
                }
                else
                {
                    // Set on the UI thread before the task starts so the key guard above takes
                    // effect at once.
                    vm.DataModel.IsShowWait = true;
                    // The service call runs off the UI thread; everything that touches DataModel
                    // or controls afterwards is posted back through the dispatcher.
                    TaskExHelper.Run(() =>
                    {
                        // 调用接口
                        var result = vm.dataService.IntegralToBalance("200", vm.DataModel.Vip?.VipNo, vm.DataModel.RolloutIntegral);

                        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            vm.DataModel.IsShowWait = false;

                            // A null result falls into the else branch as well, so a failed call
                            // and a non-success code both mark an error and show the message
                            // dialog.
                            if (result?.Code == CodeType.Success)
                            {
                                // 转入余额
                                vm.DataModel.TransferinAmount = result?.Data?.amount;
                            }
                            else
                            {
                                // 输入错误
                                vm.DataModel.IsError = true;
                                vm.dialogService.ShowDialog(nameof(PosSaveView), new DialogParameters("text=" + Controls.Properties.Lang.label_tips + "&msg=" + result?.Message + "&saveerror=1&isshowcancelbtn=1"), null);
                            }

                            // Focus returns to the amount box with its text selected either way,
                            // so the user can type a new amount straight over the old one.
                            txtIntegral.Focus();
                            txtIntegral.SelectAll();
                        }));
                    }, null);
                }
            }
            else if (key == Key.Escape)
            {
                vm.CloseCmd.Execute();
            }
            else if (key == Key.F5)
            {
                if (!vm.DataModel.IsComplete)
                {
                    vm.VerifyCmd.Execute();
                }
                else
                {
                    vm.ReprintCmd.Execute();
                }
            }
            else if (key== Key.F10)
            {
                if (!vm.DataModel.IsComplete)
                {
                    vm.ChangeCmd.Execute();
                }
            }
        }

        private void BorderTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The first text change after a failure only clears the flag and returns, leaving the
            // button label and AccountBalanceAdd untouched.
            if (vm.DataModel.IsError)
            {
                vm.DataModel.IsError = false;

                return;
            }

            // The confirm label appears only once a non-blank amount is entered; an empty or
            // whitespace-only box shows the prompt text instead.
            if (!string.IsNullOrWhiteSpace(vm.DataModel.RolloutIntegral))
            {
                vm.DataModel.BtnOKStr = Controls.Properties.Lang.bt_confirm_Integral_dump;
            }
            else
            {
                vm.DataModel.BtnOKStr = Controls.Properties.Lang.tip_enter_the_transfer_credit;
            }

            // Cleared on every counted edit, so a balance figure tied to an earlier amount is not
            // left showing.
            vm.DataModel.AccountBalanceAdd = null;
        }

        private void txtIntegral_GotFocus(object sender, RoutedEventArgs e)
        {
            // The on-screen keyboard appears on focus only when the view model has it enabled.
            if (vm.IsOpenVirtualKeyboard)
            {
                vm.DataModel.ShowKeyborder = true;
            }
        }
    }
}
