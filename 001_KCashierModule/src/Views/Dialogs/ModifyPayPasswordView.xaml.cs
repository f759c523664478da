/*
 * Code-behind for a dialog that changes a payment password through three boxes: old, new and
 * confirmation. On load it takes a ModifyPayPasswordViewModel from DataContext, sets the first
 * focused box, and registers closures with QuickKeyManager for close, confirm and jumping to each
 * box. OnPreviewKeyDown then passes each key press to QuickKeyManager.Exec. The confirm path walks
 * focus old → new → verify and runs the view model's ModifyPasswordCmd only from the verify box.
 * TextChanged handlers clear the view model's error text and switch to the application's
 * TextBoxBaseStyle, while LostFocus handlers can restore the style captured at first load.
 */
using K.Controls.Controls;
using K.Core.Definition;
using K.CashierModule.ViewModels.Dialogs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// ModifyPayPasswordView.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyPayPasswordView : UserControl
    {
        /// <summary>
        /// Style read from NewPasswordBox at the end of the first Loaded run; the LostFocus
        /// handlers put it back after TextChanged has swapped in TextBoxBaseStyle.
        /// </summary>
        private Style _defultStyle = null;

        /// <summary>
        /// Set only in UserControl_Loaded when DataContext is a ModifyPayPasswordViewModel; the
        /// TextChanged and LostFocus handlers use it without a null check, while the quick-key and
        /// OK paths guard it.
        /// </summary>
        private ModifyPayPasswordViewModel vm;

        #region 构造函数
        public ModifyPayPasswordView()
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

            if (DataContext is ModifyPayPasswordViewModel currVm)
            {
                // Assigned before any box text is written below, so OldPasswordBox_TextChanged,
                // which dereferences vm, has it if that write fires the handler.
                vm = currVm;

                this.Focusable = true;
                this.Focus();

                if (currVm.IsHasPwd)
                {
                    OldPasswordBox.Focus();
                }
                else
                {
                    // With no existing password the old box becomes a disabled plain-text field
                    // showing "--" and focus starts on the new box; being disabled also makes the
                    // ModifyPayPasswordView_Old shortcut do nothing.
                    OldPasswordBox.IsPassword = false;
                    OldPasswordBox.Text = "--";
                    OldPasswordBox.IsEnabled = false;
                    OldPasswordBox.Tag = "";
                    NewPasswordBox.Focus();
                }

                SetPwdFocusStaue();

                AddKeyAction();
            }

            // Captured only once, so a later reload keeps the first style even if NewPasswordBox
            // was switched to TextBoxBaseStyle in between.
            if (_defultStyle == null)
            {
                _defultStyle = NewPasswordBox.Style;
            }
        }
        #endregion

        #region 重写键盘按下事件
        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            // Alt combinations arrive as Key.System with the real key in SystemKey; unwrapping it
            // lets Alt+key shortcuts match in QuickKeyManager.
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;

            // Tab from the verify box wraps focus back to the old box and swallows the key, so Tab
            // cycles through the three boxes.
            if (e.Key == Key.Tab && VerifyPasswordBox.IsFocused)
            {
                OldPasswordBox.Focus();
                OldPasswordBox.SelectAll();
                e.Handled = true;
            }

            // Every key, including a Tab just handled above, is offered to QuickKeyManager with
            // this view's type and the key's integer value; a true result marks it handled so the
            // focused box does not also receive it.
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key)))
            {
                e.Handled = true;
            }
        }
        #endregion

        #region 使用快捷键需添加的操作定义
        /// <summary>
        /// Runs on each load that finds the view model; the closures capture this view, so each
        /// action works on this instance's boxes and vm.
        /// </summary>
        private void AddKeyAction()
        {
            // 添加关闭事件
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifyPayPasswordView_Close, () =>
            {
                this.vm?.CloseCmd.Execute("");
            });

            // 添加确定事件
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifyPayPasswordView_Ok, () =>
            {
                // Reuses the OK button logic; ButtonOK_Click never reads its arguments, so nulls
                // are fine.
                ButtonOK_Click(null, null);
            });
            
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifyPayPasswordView_Old, () =>
            {
                if (OldPasswordBox.IsEnabled)
                {
                    OldPasswordBox.Focus();
                    OldPasswordBox.SelectAll();
                    SetPwdFocusStaue();
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifyPayPasswordView_New, () =>
            {
                NewPasswordBox.Focus();
                NewPasswordBox.SelectAll();
                SetPwdFocusStaue();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifyPayPasswordView_Verify, () =>
            {
                VerifyPasswordBox.Focus();
                VerifyPasswordBox.SelectAll();
                SetPwdFocusStaue();
            });
        }
        #endregion

        #region 合并了支付密码框事件

        #region TextChanged事件
        /// <summary>
        /// 旧密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OldPasswordBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.vm.OldErrorMsg = null;
            // Any edit clears the old-password error in the view model and switches the box to the
            // application-level TextBoxBaseStyle; the new and verify handlers below do the same
            // for their fields.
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

        #region LostFocus事件
        private void NewPasswordBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // When the new and confirmation texts match, only the border is hidden and the current
            // style kept; on a mismatch the box reverts to the load-time style and its error text
            // block is hidden. Example: new "1234" with an empty verify box counts as a mismatch.
            if (VerifyPasswordBox.Text.Equals(NewPasswordBox.Text))
            {
                //隐藏边框
                NewPasswordBox.BorderBrush = new SolidColorBrush(Colors.Transparent);
            }
            else
            {
                NewPasswordBox.Style = _defultStyle;
                //隐藏边框
                NewPasswordBox.BorderBrush = new SolidColorBrush(Colors.Transparent);
                //隐藏错误提示
                NewErrorMsgTextBlock.Visibility = Visibility.Hidden;
            }

            // All three LostFocus handlers clear this flag, including those for the old and verify
            // boxes.
            vm.IsNewPwdBoxFoucused = false;
        }
        private void VerifyPasswordBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (VerifyPasswordBox.Text.Equals(NewPasswordBox.Text))
            {
                //隐藏边框
                VerifyPasswordBox.BorderBrush = new SolidColorBrush(Colors.Transparent);
            }
            else
            {
                VerifyPasswordBox.Style = _defultStyle;
                //隐藏边框
                VerifyPasswordBox.BorderBrush = new SolidColorBrush(Colors.Transparent);
                //隐藏错误提示
                VerifyErrorMsgTextBlock.Visibility = Visibility.Hidden;
            }

            vm.IsNewPwdBoxFoucused = false;
        }
        private void OldPasswordBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Unlike the other two boxes, the old box always reverts its style and hides its
            // error, with no comparison.
            OldPasswordBox.Style = _defultStyle;
            //隐藏边框
            OldPasswordBox.BorderBrush = new SolidColorBrush(Colors.Transparent);
            OldErrorMsgTextBlock.Visibility = Visibility.Hidden;

            vm.IsNewPwdBoxFoucused = false;
        }
        #endregion

        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                // Copies the toggle's checked state, held in IsKeyControlChecked, into
                // IsShowButton.
                vm.IsShowButton = vm.IsKeyControlChecked;
            }
        }
        #endregion

        #region @ButtonOK_Click(对话框确定按钮事件)
        /// <summary>
        /// 对话框确定按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                // Confirm advances one box at a time: a non-empty focused old box moves to the new
                // box, a non-empty new box moves to the verify box, and only a non-empty focused
                // verify box runs ModifyPasswordCmd. Example: focus on the new box holding "1234"
                // moves focus to the verify box and returns without submitting; an empty focused
                // box, or no focused box, does nothing.
                if (OldPasswordBox.IsFocused && !string.IsNullOrEmpty(OldPasswordBox.PasswordText))
                {
                    NewPasswordBox.Focus();
                    NewPasswordBox.SelectAll();
                    SetPwdFocusStaue();
                    return;
                }

                if (NewPasswordBox.IsFocused && !string.IsNullOrEmpty(NewPasswordBox.PasswordText))
                {
                    VerifyPasswordBox.Focus();
                    VerifyPasswordBox.SelectAll();
                    SetPwdFocusStaue();
                    return;
                }

                if (VerifyPasswordBox.IsFocused && !string.IsNullOrEmpty(VerifyPasswordBox.PasswordText))
                {
                    vm?.ModifyPasswordCmd.Execute();
                }
            }
        }
        #endregion

        #region 设置密码是否处于焦点状态
        public void SetPwdFocusStaue()
        {
        }
        #endregion
    }
}
