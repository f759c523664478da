/*
 * Code-behind for a password change dialog with old, new and confirmation boxes, bound to a
 * ModifyPwdViewModel taken from DataContext on load. Loading sets the first focused box and
 * registers closures with QuickKeyManager for close, confirm and jumping to each box.
 * OnPreviewKeyDown passes every key, with Alt combinations unwrapped, to QuickKeyManager.Exec. The
 * confirm closure moves focus old → new → verify and runs ModifyPasswordCmd only from a non-empty
 * verify box. TextChanged handlers clear the matching error message in the view model and reset
 * the box to TextBoxBaseStyle.
 */
using K.Controls.Controls;
using K.Core.Definition;
using K.CashierModule.ViewModels.Dialogs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// ModifyPwdView.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyPwdView : UserControl
    {
        /// <summary>
        /// Assigned in UserControl_Loaded; the TextChanged handlers use it without a null check,
        /// while the quick-key closures guard it with ?.
        /// </summary>
        private ModifyPwdViewModel vm;

        #region 构造函数
        public ModifyPwdView()
        {
            InitializeComponent();
        }
        #endregion

        #region 事件
        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);

            if (DataContext is ModifyPwdViewModel currVm)
            {
                // Assigned before the old box's text is written below, so
                // OldPasswordBox_TextChanged, which dereferences vm, has it if that write fires
                // the handler.
                vm = currVm;

                this.Focusable = true;
                this.Focus();

                if (!currVm.IsHasPwd)
                {
                    // Without an existing password the old box shows the view model's OldPassword
                    // as plain text and is not disabled here, unlike the payment dialog; focus
                    // starts at the new box.
                    OldPasswordBox.IsPassword = false;
                    OldPasswordBox.Text =currVm.OldPassword;
                    OldPasswordBox.Tag = "";                    
                    NewPasswordBox.Focus();
                }
                else
                {
                    OldPasswordBox.Focus();
                }
                
                AddKeyAction();
            }
        }
        #endregion

        #region 重写键盘按下事件
        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;

            // A true result from Exec marks the key handled so the focused box does not also get
            // it; this view has no Tab wrap from the verify box.
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key)))
            {
                e.Handled = true;
            }
        }
        #endregion

        #region 使用快捷键需添加的操作定义

        private void AddKeyAction()
        {
            // 添加关闭事件
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifyPwdView_Close, () =>
            {
                this.vm?.CloseCmd.Execute("");
            });

            // 添加确定事件
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifyPwdView_Ok, () =>
            {
                // Advances like the payment dialog's OK handler, but tests the old box's Text
                // rather than PasswordText, which in plain-text mode holds the shown OldPassword;
                // only a non-empty focused verify box submits.
                if (OldPasswordBox.IsFocused && !string.IsNullOrEmpty(OldPasswordBox.Text))
                {
                    NewPasswordBox.Focus();
                    NewPasswordBox.SelectAll();
                    return;
                }

                if (NewPasswordBox.IsFocused && !string.IsNullOrEmpty(NewPasswordBox.PasswordText))
                {
                    VerifyPasswordBox.Focus();
                    VerifyPasswordBox.SelectAll();
                    return;
                }

                if (VerifyPasswordBox.IsFocused && !string.IsNullOrEmpty(VerifyPasswordBox.PasswordText))
                {
                    this.vm?.ModifyPasswordCmd.Execute();
                }
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifyPwdView_Old, () =>
            {
                // The old-password shortcut moves focus only when the box is enabled.
                if (OldPasswordBox.IsEnabled)
                {
                    OldPasswordBox.Focus();
                    OldPasswordBox.SelectAll();
                }
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifyPwdView_New, () =>
            {
                NewPasswordBox.Focus();
                NewPasswordBox.SelectAll();
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifyPwdView_Verify, () =>
            {
                VerifyPasswordBox.Focus();
                VerifyPasswordBox.SelectAll();
            });

        }
        #endregion

        #region 事件
        /// <summary>
        /// 旧密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OldPasswordBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Editing clears the old-password error in the view model and restores
            // TextBoxBaseStyle; the new and verify handlers below do the same for their own
            // fields.
            this.vm.OldErrorMsg = null;
            OldPasswordBox.Style = (Style)Application.Current.Resources["TextBoxBaseStyle"];
        }

        /// <summary>
        /// 新密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NewPasswordBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.vm.NewErrorMsg = null;
            NewPasswordBox.Style = (Style)Application.Current.Resources["TextBoxBaseStyle"];
        }

        /// <summary>
        /// 验证密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VerifyPasswordBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.vm.VerifyErrorMsg = null;
            VerifyPasswordBox.Style = (Style)Application.Current.Resources["TextBoxBaseStyle"];
        }
        #endregion
    }
}
