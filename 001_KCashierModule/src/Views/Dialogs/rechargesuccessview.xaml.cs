/*
 * Drives the recharge success dialog. On load it makes the view model load its data, takes
 * keyboard focus and registers quick keys, and OnPreviewKeyDown hands every key to QuickKeyManager
 * for this view type. Key actions and buttons call the same view-model commands, and the key
 * actions check button visibility first.
 */
using K.CashierModule.ViewModels.Dialogs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.Core.Definition;
using K.Controls.Controls;
using K.Controls.Tools;
using K.Core.Common;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// RechargeSuccessView.xaml 的交互逻辑
    /// </summary>
    public partial class RechargeSuccessView : UserControl
    {

        /// <summary>
        /// Set from DataContext in UserControl_Loaded.
        /// </summary>
        private RechargeSuccessViewModel vm;
        private DateTime txtQueryTime = DateTime.Now;

        public RechargeSuccessView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A key is marked handled only when QuickKeyManager ran an action for it, so other keys
        /// keep flowing.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(e.Key), null))
            {
                e.Handled = true;
            }
        }

        private void AddKeyAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargeSuccessView_Close, () =>
            {
                vm.Close();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargeSuccessView_PrintBill, () =>
            {
                if (btnBill.Visibility == Visibility.Visible)
                {
                    vm?.PrintBillCommand.Execute();
                }
            });
            // One key serves two buttons: while the timer button is shown it returns to the page;
            // otherwise it continues if that button is visible.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargeSuccessView_RepeatPrint, () =>
            {
                if (vm?.DataModel?.TimerBtnShow == Visibility.Visible)
                {
                    vm?.ReturnPageCmd.Execute();
                    return;
                }
                if (btnContinue.Visibility == Visibility.Visible)
                {
                    vm?.ContinueCommand.Execute();
                }
            });
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (DataContext is RechargeSuccessViewModel vm)
            {
                this.vm = vm;
                this.vm.LoadData();
                // The control must be focusable to take focus and so receive the key events that
                // OnPreviewKeyDown handles.
                this.Focusable = true;
                this.Focus();
                AddKeyAction();
            }
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            vm.Close();
            e.Handled = true;
        }

        private void btnBill_Click(object sender, RoutedEventArgs e)
        {
            vm?.PrintBillCommand.Execute();
            if (e != null)
            {
                e.Handled = true;
            }
        }

        private void btnContinue_Click(object sender, RoutedEventArgs e)
        {
            vm?.ContinueCommand.Execute();
            if (e != null)
            {
                e.Handled = true;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            vm.Close();
        }
    }
}
