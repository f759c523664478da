/*
 * Login screen code-behind that drives LoginViewModel from keyboard, mouse and focus events.
 * Loaded stores the view model, decides whether the name box is locked and which box gets focus,
 * re-checks the login button, registers the QuickKeyManager shortcuts, and on a practice restart
 * fills both boxes from GlobalClass and logs in at once. Login stays marked available (IsBright)
 * only while the name and password are non-blank and the protocol box is checked. Focus changes
 * recolour the two input borders.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.LoginModule.ViewModels;
using K.CashierModule.Views;
using K.Core;
using K.Core.Common;
using K.Core.Definition;
using K.Controls.Controls;
using K.LoginModule.Views.Dialogs;
using System.Windows.Threading;

namespace K.LoginModule.Views
{
    /// <summary>
    /// LoginView.xaml 的交互逻辑
    /// </summary>
    public partial class LoginView : UserControl
    {
        private LoginViewModel vm;
        /// <summary>
        /// Click counter for Image_MouseDown_1; it goes back to zero on the sixth click.
        /// </summary>
        int count = 0;
        #region  快捷键设置

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Tab toggles between the name and password boxes, selecting their text, and is always
            // marked handled, so it never leaves the pair; any other key goes to QuickKeyManager
            // for this view type.
            if (e.Key == Key.Tab)
            {
                if (txtName.IsFocused)
                {
                    password.Focus();
                    password.SelectAll();
                }
                else if (password.IsFocused)
                {
                    txtName.Focus();
                    txtName.SelectAll();
                }
                e.Handled = true;
            }
            else if (K.Core.Definition.QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key))) e.Handled = true;
            base.OnPreviewKeyDown(e);
        }


        #endregion

        public LoginView()
        {
            InitializeComponent();
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // A read-only name box, locked in Loaded when a login id is already known, opens the
            // pop popup instead of running ExitCommand.
            if (txtName.IsReadOnly)
            {
                pop.IsOpen = true;
                return;
            }
            vm?.ExitCommand.Execute();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
           
            if (this.DataContext is LoginViewModel vm)
            {
                serviceAgreement.Visibility = GlobalClass.Lang == Langs.zh ?Visibility.Visible :Visibility.Collapsed;
                Application.Current.MainWindow.Activate();
                this.vm = vm;
                this.Focusable = true;
                // Outside an error jump, a known LoginId locks the name box and focuses the
                // password, while an empty LoginId focuses the name box.
                if (!vm?.LoginModel?.IsErrorJump==true)
                {
                    if (string.IsNullOrEmpty(vm.LoginModel.LoginId))
                    {
                        txtName.Focus();
                        ChangeTextBoderBrush();
                    }
                    else
                    {
                        txtName.IsReadOnly = true;
                        password.Focus();
                        ChangeTextBoderBrush();
                    }
                }
                else
                {
                    // After an error jump, the name box stays locked only for an away-duty login
                    // with a known id; otherwise the name box is focused with its text selected.
                    if (!string.IsNullOrEmpty(vm.LoginModel.LoginId) && GlobalClass.IsAwaydDutyLogin == true)
                    {
                        txtName.IsReadOnly = true;
                        password.Focus();
                        ChangeTextBoderBrush();
                    }
                    else
                    {
                        txtName.Focus();
                        txtName.SelectAll();
                        ChangeTextBoderBrush();
                    }
                }
                // BeginInvoke delays the check until the dispatcher has finished the current work;
                // the handler reads neither of the null arguments.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    Grid_TextChanged(null, null);//解决初始化时已输入值，无法点击登录
                }));
                loadAction();

                // A practice restart reuses the stored GlobalClass user id and password, locks
                // both boxes and runs LoginCommand straight away, without checking the protocol
                // box.
                if (GlobalClass.IsPracticeRestart)
                {
                    txtName.Text = GlobalClass.UserId;
                    password.Text = GlobalClass.Password;
                    txtName.IsReadOnly = true;
                    password.IsReadOnly = true;
                    password.Focus();
                    string passwordDES = GlobalClass.Password;
                    vm?.LoginCommand.Execute(passwordDES);
                }
            }
        }
        #region 登录页面的快捷键操作添加

        /// <summary>
        /// The shortcuts registered here fire through the Exec call in OnPreviewKeyDown for this
        /// view type; Loaded registers them each time the control loads.
        /// </summary>
        private void loadAction()
        {
            // 关闭窗口
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.LoginView_Close, () => { Image_MouseDown(null, null); });

            // 登录
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.LoginView_Ok, () =>
            {
                // The OK key depends on focus. From a non-empty name box it logs in when both
                // boxes are non-blank and the protocol is checked, and otherwise moves to the
                // password box. From the password box it needs a non-empty PasswordStr, the same
                // two non-blank boxes and a checked protocol. In any other state it does nothing.
                if ( txtName.IsFocused && !string.IsNullOrEmpty(txtName.Text) )
                {
                    if (!string.IsNullOrWhiteSpace(txtName.Text) && !string.IsNullOrWhiteSpace(password.Text) && checkProtocol.IsChecked == true)
                    {
                        vm?.LoginCommand.Execute(password.PasswordStr);
                    }
                    else
                    {
                        password.Focus();
                        ChangeTextBoderBrush();
                    }
                }
                else if (password.IsFocused && !string.IsNullOrEmpty(password.PasswordStr) && !string.IsNullOrWhiteSpace(txtName.Text) && !string.IsNullOrWhiteSpace(password.Text))
                {
                    if (checkProtocol.IsChecked == true) vm?.LoginCommand.Execute(password.PasswordStr);
                }
            });

            // 设置用户名框获得焦点
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.LoginView_SetUserName, () =>
            {
                txtName.Focus();
                ChangeTextBoderBrush();
            });

            // 设置密码输入框获得焦点
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.LoginView_SetPwd, () =>
            {
                password.Focus();
                ChangeTextBoderBrush();
            });


        }

        #endregion
        /// <summary>
        /// Highlights the border of the focused box with the theme brush and resets the other box
        /// to the default brush; when neither box has focus, nothing changes.
        /// </summary>
        private void ChangeTextBoderBrush()
        {
            if (vm != null)
            {
                // The highlight resource is read with a null check, so a missing or empty value
                // falls back to the default brush string.
                var loginTxtColor = Application.Current.Resources["F1C87FF_1C87FF_ED7C32_1C87FF_Brush"]?.ToString();
                var defaultColor = Application.Current.Resources["FFFFFFF20_D4D5DA_FFFFFF20_D4D5DA_Brush"].ToString();

                if (txtName.IsFocused)
                {
                    vm.LoginModel.LoginNameBoderBrush = !string.IsNullOrEmpty(loginTxtColor) ? loginTxtColor : defaultColor;
                    vm.LoginModel.LoginPwdBoderBrush = defaultColor;
                }
                else if (password.IsFocused)
                {
                    vm.LoginModel.LoginPwdBoderBrush = !string.IsNullOrEmpty(loginTxtColor) ? loginTxtColor : defaultColor;
                    vm.LoginModel.LoginNameBoderBrush = defaultColor;
                }
            }
        }
        

        private void Image_MouseDown_1(object sender, MouseButtonEventArgs e)
        {
            if (this.DataContext is LoginViewModel vm)
            {
                count++;
                // Every sixth click opens ReinitializeView unless an away-duty login is active;
                // the count resets either way. E.g. clicks 1 to 5 only raise count, and click 6
                // sets it back to 0.
                if (count >= 6)
                {
                    count = 0;
                    if (GlobalClass.IsAwaydDutyLogin == false)
                    {
                        vm.dialogService.Show(nameof(ReinitializeView), null, r =>
                        {
                            var res = r.Result;
                        });
                        return;
                    }
                }
            }
        }

        private void Grid_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm == null)
            {
                return;
            }
            // An unchecked protocol box or any blank box turns IsBright off.
            if (!string.IsNullOrWhiteSpace(txtName.Text) && !string.IsNullOrWhiteSpace(password.Text) && checkProtocol.IsChecked == true)
            {
                vm.LoginModel.IsBright = true;
            }
            else
            {
                vm.LoginModel.IsBright = false;
            }
        }

        /// <summary>
        /// Checkbox clicks raise no TextChanged, so this handler repeats the same IsBright check.
        /// </summary>
        private void checkProtocol_Click(object sender, RoutedEventArgs e)
        {
            if (vm == null)
            {
                return;
            }
            if (checkProtocol.IsChecked == true && !string.IsNullOrWhiteSpace(txtName.Text) && !string.IsNullOrWhiteSpace(password.Text))
            {                
                    vm.LoginModel.IsBright = true;
            }
            else
            {               
                vm.LoginModel.IsBright = false;
            }
        }

        private void Grid_TextChanged_1(object sender, TextChangedEventArgs e)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            var path = "https://legal.example/front/legalNotices/userServicesAgreement.html";
            // Passes the page address to cmd's start command, which opens it with the system's
            // default handler.
            Process.Start(new ProcessStartInfo("cmd", $@"/c start {path}")
            {
                CreateNoWindow = false,
                WindowStyle = ProcessWindowStyle.Hidden
            });
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            var path = "https://legal.example/front/legalNotices/privacyPolicy.html";
            // Same launch path as Button_Click, for the privacy policy page.
            Process.Start(new ProcessStartInfo("cmd", $@"/c start {path}")
            {
                CreateNoWindow = false,
                WindowStyle = ProcessWindowStyle.Hidden
            });
        }

        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            // Same close rule as Image_MouseDown: a locked name box shows the popup instead of
            // exiting.
            if (txtName.IsReadOnly)
            {
                pop.IsOpen = true;
                return;
            }
            vm?.ExitCommand.Execute();
        }

        /// <summary>
        /// 登录按钮：与回车登录相同，交出密码框的真实内容
        /// </summary>
        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            vm?.LoginCommand.Execute(password.PasswordStr);
        }

        private void txtName_GotFocus(object sender, RoutedEventArgs e)
        {
            ChangeTextBoderBrush();
        }

        private void password_GotFocus(object sender, RoutedEventArgs e)
        {
            ChangeTextBoderBrush();
        }

        private void txtNameKey_GotFocus(object sender, RoutedEventArgs e)
        {
            ChangeTextBoderBrush();
        }

        private void passwordKey_GotFocus(object sender, RoutedEventArgs e)
        {
            ChangeTextBoderBrush();
        }
    }
}
