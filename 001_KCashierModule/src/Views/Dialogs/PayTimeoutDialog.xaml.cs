/*
 * Handles keyboard input for the pay-timeout dialog. When the control loads, it takes the
 * PayTimeoutDialogViewModel from DataContext, focuses the grid and has the view model set its
 * quick keys. It then registers three QuickKeyManager actions that run the view model's manual
 * query, pay-success and pay-fail commands. Each key press is offered to QuickKeyManager under
 * this view's type, and a press it executes is marked handled. Alt+F4 is marked handled so it goes
 * no further.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Definition;
using System;
using System.Windows;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// PayTimeoutDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PayTimeoutDialog
    {
        /// <summary>
        /// Set when Alt or F4 goes down and cleared only when Alt is released, so it can outlast
        /// the press that set it.
        /// </summary>
        private bool AltKeyDown;
        private PayTimeoutDialogViewModel vm;
        public PayTimeoutDialog()
        {
            InitializeComponent();
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // If vm has not been assigned yet, the null checks skip the voice command.
            vm?.VoiceCommand?.Execute();
        }

        /// <summary>
        /// 键盘监听
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // While Alt is held, WPF reports Key.System and puts the real key in SystemKey. This
            // line recovers F4 from Alt+F4.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (key == Key.LeftAlt || key == Key.RightAlt || key == Key.F4)
            {
                AltKeyDown = true;
            }
            if (key == Key.F4 && AltKeyDown)
            {
                e.Handled = true;
            }
            // The raw e.Key is the quick-key code here, not the resolved key, so Alt combinations
            // arrive as Key.System.
            if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(e.Key), null))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnPreviewKeyUp(KeyEventArgs e)
        {
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (key == Key.LeftAlt || key == Key.RightAlt)
            {
                // Releasing Alt returns without calling the base handler, so base never sees Alt
                // key-up.
                AltKeyDown = false;
                return;
            }
            base.OnPreviewKeyUp(e);
        }

        /// <summary>
        /// 加载快捷按键
        /// </summary>
        private void AddKeyAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayTimeoutDialog_QueryPay, () =>
            {
                vm?.ManualQueryPayCommand.Execute();
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayTimeoutDialog_PaySuccess, () =>
            {
                vm?.ManualPaySuccessCommand.Execute();
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PayTimeoutDialog_PayFail, () =>
            {
                vm?.ManualPayFailCommand.Execute();
            });
        }

        #region 本地方法

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is PayTimeoutDialogViewModel context)
            {
                vm = context;
                grid.Focus();
                context.SetOperQuickKey();
            }
            AddKeyAction();
        }

        #endregion
    }
}
