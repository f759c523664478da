/*
 * Code-behind for a VIP card opening form. It sends keyboard input through a scan-code helper,
 * moves focus between the password, confirm-password, phone and name boxes, validates them, and
 * forwards user actions to the view model. On load it takes the DataContext as a
 * VipCardOpenViewModel, subscribes to the view model's QueryMsg and CallAction events and to the
 * query dialog's close, ok and read actions, and registers this view's quick keys. The flag field
 * is shared by Verify and ButtonCommon_Click and decides whether a failed check moves focus and
 * stops. Focus handlers and keyboard toggling call SetLocation, which shows the marker of the
 * focused box and scrolls to it. QueryText normalises the query text and sets QueryOperator from
 * the scan result and IniCardConfig settings.
 */
namespace K.CashierModule.Views.Dialogs.Vip
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using K.CashierModule.Helpers;
    using K.CashierModule.ViewModels.Dialogs.Vip;
    using K.Controls.Controls;
    using K.Core.Definition;
    using K.Core.IniConfig;
    using K.Core.Tools;
    /// <summary>
    /// vip开卡界面
    /// </summary>
    public partial class VipCardOpenView : UserControl
    {
        /// <summary>
        /// Assigned only in UserControl_Loaded, when the DataContext is a VipCardOpenViewModel. The
        /// quick-key and button handlers test it for null before use.
        /// </summary>
        private VipCardOpenViewModel vm;

        /// <summary>
        /// 输入框校验
        /// true：为焦点变化和点击触发
        /// false：为点击完成按钮触发
        /// </summary>
        bool flag=true;

        /// <summary>
        /// Receives every key from OnPreviewKeyDown through AnalysisKey and was built with
        /// ScanSucces as its callback.
        /// </summary>
        public ScanCodesHelper CodesHelper;

        /// <summary>
        /// vip开卡界面
        /// </summary>
        public VipCardOpenView()
        {
            InitializeComponent();

            // The helper is created here, after InitializeComponent, so it exists before any key
            // reaches OnPreviewKeyDown.
            CodesHelper = new ScanCodesHelper(new Action<Key>(ScanSucces));
        }
        /// <summary>
        /// 扫码按键处理
        /// </summary>
        /// <param name="key"></param>
        private void ScanSucces(Key key)
        {
            // A Return that ends a sequence the helper judges to be a scan is taken as a finished
            // card read. It runs QueryText with trimming enabled, then clears the helper, and
            // skips the quick-key dispatch.
            if (CodesHelper.IsScan() && key == Key.Return)
            {
                QueryText(true);
                CodesHelper.Reset();
                return;
            }
            // Any other key goes, as its integer value, to the quick keys registered for this view
            // type, such as those added in loadAction.
            QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key), null);
            // Backspace on an empty query text clears the scan state, so the next key starts a new
            // sequence.
            if (key == Key.Back && string.IsNullOrEmpty(querydialog.Txt))
            {
                CodesHelper.Reset();
                return;
            }
            // A Return that was not judged a scan also clears the helper, after its quick key has
            // already run.
            if (key == Key.Return)
            {
                CodesHelper.Reset();
            }
        }
        /// <summary>
        /// 重写监听按键输入
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Alt combinations arrive as Key.System with the real key in SystemKey, so F10 is
            // caught either way.
            var key = e.Key== Key.System ?e.SystemKey: e.Key;
            // 解决IME输入法上的屏蔽F10导致冻结的问题
            if (key == Key.F10)
                e.Handled = true;
            CodesHelper.AnalysisKey(key);
            // Up moves focus one box upward: confirm to password, phone to confirm, name to phone.
            // The tests are ordered so a box that has just received focus is never tested again
            // later in the same press. The arrow checks read e.Key, not the resolved key.
            if (e.Key == Key.Up)
            {
                if (txtconfirmpwd.IsFocused)
                {
                    this.txtpwd.Focus();
                    this.txtpwd.SelectAll();
                }

                if (txttel.IsFocused)
                {
                    this.txtconfirmpwd.Focus();
                    this.txtconfirmpwd.SelectAll();
                }
                if (txtname.IsFocused)
                {
                    this.txttel.Focus();
                    this.txttel.SelectAll();
                }
                // Marking the arrow as handled stops the text boxes and the scroll viewer from
                // processing it as well.
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                // Down runs the reverse chain: password to confirm, confirm to phone, phone to
                // name. This order also avoids a second move in one press.
                if (txttel.IsFocused)
                {
                    this.txtname.Focus();
                    this.txtname.SelectAll();
                }
                if (txtconfirmpwd.IsFocused)
                {
                    this.txttel.Focus();
                    this.txttel.SelectAll();
                }
                if (txtpwd.IsFocused)
                {
                    this.txtconfirmpwd.Focus();
                    this.txtconfirmpwd.SelectAll();
                }
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
        /// <summary>
        /// 加载实现
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var obj = this.DataContext;
            if (obj is VipCardOpenViewModel vm)
            {
                this.vm = vm;
                AutoControl.Apply(grid);
                this.Focusable = true;
                // The view model raises QueryMsg with a bool that QueryText uses as isCutStr.
                vm.QueryMsg += new Action<bool>(QueryText);
                vm.CallAction += (s) =>
                {
                    // When the model reports completion, the keyboard is hidden, the card number
                    // and class boxes get the enabled style, and focus returns to the control.
                    // Otherwise both password boxes are cleared for re-entry.
                    if (vm.VipCardOpenModel.IsComplete)
                    {
                        keyboard.Visibility = Visibility.Collapsed;
                        vm.VipCardOpenModel.KeyImageBack = Application.Current.Resources["KeyBoardUpIcon"] as ImageSource;
                        txtcardno.Style = Application.Current.Resources["V2EnableTextBoxBaseStyle"] as Style;
                        txtvipclass.Style = Application.Current.Resources["V2EnableTextBoxBaseStyle"] as Style;
                        // NaN lets the scroll viewer size to its content, which undoes the fixed
                        // heights set by SwitchKey.
                        scroll.Height = double.NaN;
                        SetLocation();
                        spkeyboard.Visibility = Visibility.Collapsed;
                        this.Focus();
                    }
                    else
                    {
                        txtpwd.Text = "";
                        txtconfirmpwd.Text = "";
                        txtpwd.Focus();
                        txtpwd.SelectAll();
                    }
                };

                querydialog.CloseAction += () =>
                {
                    // On the first query, closing the dialog closes the whole view. Later closes
                    // hide the query and focus the first box with a pending error, checked in the
                    // order name, phone, confirm password, and fall back to the password box.
                    if (vm.VipCardOpenModel.IsFrist)
                    {
                        vm?.CloseCommand.Execute();
                    }
                    else
                    {
                        vm.VipCardOpenModel.IsShowQuery = false;
                        if (!string.IsNullOrEmpty(vm.VipCardOpenModel.NameError))
                        {
                            txtname.Focus();
                            txtname.SelectAll();
                        }
                        else if (!string.IsNullOrEmpty(vm.VipCardOpenModel.PhontError))
                        {
                            txttel.Focus();
                            txttel.SelectAll();
                        }
                        else if (vm.VipCardOpenModel.ShowPwdError)
                        {
                            txtconfirmpwd.Focus();
                            txtconfirmpwd.SelectAll();
                        }
                        else
                        {
                            txtpwd.Focus();
                            txtpwd.SelectAll();
                        }
                    }
                };
                querydialog.OkAction += () =>
                {
                    vm?.QueryVipCommand.Execute();
                };
                querydialog.ReadAction += () => { vm?.ReadCommand.Execute(); };
                // Without the virtual keyboard option the scroll area stays auto-sized from the
                // start.
                if (!vm.IsOpenVirtualKeyboard)
                {
                    scroll.Height = double.NaN;
                }

                loadAction();
                // The query dialog takes focus first, so a card can be scanned or typed right
                // away.
                querydialog.FocusEx();
            }
        }

        /// <summary>
        /// 判断手机号,用户名格式
        /// </summary>
        /// <returns></returns>
        private bool CheckFunc()
        {
            // Runs from every box's GotFocus. SetLocation goes first so the marker and scroll
            // follow the new focus. Verify can then move focus again to a box that holds an error.
            SetLocation();
            return Verify();
        }
        /// <summary>
        /// 页面功能快捷键
        /// </summary>
        private void loadAction()
        {
            // Each quick key does nothing while the query dialog is shown, which keeps it from
            // acting on the form underneath.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipCardOpenView_Close, () =>
            {
                if (vm != null && !vm.VipCardOpenModel.IsShowQuery)
                {
                    vm.CloseCommand.Execute();
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipCardOpenView_Enter, () =>
            {
                if (vm != null && !vm.VipCardOpenModel.IsShowQuery)
                {
                    // Before completion, Enter moves focus: name to phone, phone to name, confirm
                    // to phone, password to confirm. With none of these focused, the control
                    // itself takes focus.
                    if (this.vm.VipCardOpenModel.IsComplete)
                    {
                        btncomplete_Click(null, null);
                    }
                    else
                    {
                        if (txtname.IsFocused)
                        {
                            this.txttel.Focus();
                            this.txttel.SelectAll();
                        }
                        else if (txttel.IsFocused)
                        {
                            this.txtname.Focus();
                            this.txtname.SelectAll();
                        }
                        else if (txtconfirmpwd.IsFocused)
                        {
                            this.txttel.Focus();
                            this.txttel.SelectAll();
                        }
                        else if (txtpwd.IsFocused)
                        {
                            this.txtconfirmpwd.Focus();
                            this.txtconfirmpwd.SelectAll();
                        }
                        else
                            this.Focus();
                    }
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipCardOpenView_Ok, () =>
            {
                if (vm != null && !vm.VipCardOpenModel.IsShowQuery)
                {
                    btnok_Click(null, null);
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipCardOpenView_Change, () =>
            {
                if (vm != null && !vm.VipCardOpenModel.IsShowQuery)
                {
                    ButtonCommon_Click(null, null);
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipCardOpenView_SystemKey, () =>
            {
                // Runs only when spkeyboard's Visibility equals the control's own. SetLocation
                // makes spkeyboard visible only while the name box is focused.
                if (vm != null && spkeyboard.Visibility == this.Visibility)
                {
                    vm?.ShowSystemKeyCmd.Execute();
                }
            });
        }

       

        /// <summary>
        /// 提示信息
        /// </summary>
        private bool Verify()
        {
            // The checks run in the order confirm password, phone, name. With flag true, the first
            // failure focuses its box and returns false. The passwords are compared only when both
            // are non-empty.
            if (!string.IsNullOrEmpty(txtconfirmpwd?.PasswordText))
            {
                //两次输入不一致
                if (!string.IsNullOrEmpty(this.txtpwd?.PasswordText) && !txtconfirmpwd.PasswordText.Equals(txtpwd.PasswordText))
                {
                    vm.VipCardOpenModel.PwdError = Controls.Properties.Lang.tip_two_passwords_inconsistent_re_enter;
                    // The error style stays until txtconfirmpwd_TextChanged restores the base
                    // style.
                    txtconfirmpwd.Style = Application.Current.Resources["TextBoxBaseStyle_Error"] as Style;
                    if (flag)
                    {
                        this.txtconfirmpwd.Focus();
                        this.txtconfirmpwd.SelectAll();
                        return false;
                    }
                }
            }

            // Spaces are removed before the length check. "138 0013 8000" becomes 11 digits and
            // passes, while "138 0013" gives 7 and fails. An empty box passes.
            if (!string.IsNullOrEmpty(this.txttel.Text) && txttel.Text.Replace(" ", "").Length != 11)
            {
                vm.VipCardOpenModel.PhontError = Controls.Properties.Lang.tip_phone_number_format_is_incorrect_re_enter;
                if (flag)
                {
                    this.txttel.Focus();
                    this.txttel.SelectAll();
                    return false;
                }
            }

            if (!string.IsNullOrEmpty(this.txtname.Text) && txtname.Text.StrLen() > 20)
            {
                //名称太长
                vm.VipCardOpenModel.NameError = Controls.Properties.Lang.tip_name_too_long_re_enter;
                if (flag)
                {
                    this.txtname.Focus();
                    this.txtname.SelectAll();
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 移动滚动条
        /// </summary>
        private void SetLocation()
        {
            // All four markers and spkeyboard are hidden first, so at most one marker is shown
            // afterward. A read-only phone or name box gets no marker.
            impwd.Visibility = Visibility.Collapsed;
            imconfirmpwd.Visibility = Visibility.Collapsed;
            imtel.Visibility = Visibility.Collapsed;
            imname.Visibility = Visibility.Collapsed;
            spkeyboard.Visibility = Visibility.Collapsed;
            var location = new Vector();
            if (txtpwd.IsFocused)
            {
                location = new Vector(0, 0);
                impwd.Visibility = Visibility.Visible;
            }

            else if (txtconfirmpwd.IsFocused)
            {
                location = new Vector(0, 140);
                imconfirmpwd.Visibility = Visibility.Visible;
            }

            else if (txttel.IsFocused && !txttel.IsReadOnly)
            {
                location = new Vector(0, 280);
                imtel.Visibility = Visibility.Visible;
            }

            else if (txtname.IsFocused && !txtname.IsReadOnly)
            {
                location = new Vector(0, 400);
                imname.Visibility = Visibility.Visible;
                spkeyboard.Visibility = Visibility.Visible;
            }
            // Scrolling happens only while the keyboard is visible and the offset is non-zero.
            // With the password box focused (offset 0), the position is left unchanged. A hidden
            // keyboard always scrolls to the top.
            if (keyboard.Visibility == Visibility.Visible)
            {
                if (location.Y != 0)
                {
                    scroll.ScrollToVerticalOffset(location.Y);
                }
            }
            else
            {
                scroll.ScrollToTop();
            }
        }
        /// <summary>
        /// 开关键盘
        /// </summary>
        private void SwitchKey(bool flag = false)
        {
            // A true argument forces the keyboard open at height 456 (480 - 24). Otherwise the
            // keyboard toggles and opens at 480. The callers in this class pass false.
            if (flag)
            {
                keyboard.Visibility = Visibility.Visible;
                vm.VipCardOpenModel.KeyImageBack = Application.Current.Resources["KeyBoardDownIcon"] as ImageSource;
                scroll.Height = 480 - 24;
            }
            else if (keyboard.Visibility == Visibility.Visible)
            {
                keyboard.Visibility = Visibility.Collapsed;
                vm.VipCardOpenModel.KeyImageBack = Application.Current.Resources["KeyBoardUpIcon"] as ImageSource;
                scroll.Height = double.NaN;
            }
            else
            {
                keyboard.Visibility = Visibility.Visible;
                vm.VipCardOpenModel.KeyImageBack = Application.Current.Resources["KeyBoardDownIcon"] as ImageSource;
                scroll.Height = 480;
            }
            // The scroll position is recalculated after the height change, so the focused box
            // stays in view.
            SetLocation();
        }

        private void txtvip_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        
        private void ButtonCommon_Click(object sender, RoutedEventArgs e)
        {
            if (vm != null && !vm.VipCardOpenModel.IsShowQuery)
            {
                // While the query dialog opens, flag is false, so a Verify run during these calls
                // neither moves focus nor stops early.
                flag = false;
                vm.VipCardOpenModel.QueryTxt = string.Empty;
                vm.ShowQueryCommand.Execute();
                querydialog.FocusEx();
                flag = true;
            }
        }
        private void btnok_Click(object sender, RoutedEventArgs e)
        {
            // Verify runs with flag true here, so an invalid box receives focus and nothing is
            // submitted.
            if (vm != null && btnok.IsEnabled && Verify())
            {
                // The password texts are copied into AddVip just before OkCommand runs.
                vm.VipCardOpenModel.AddVip.Psw = txtpwd.PasswordText;
                vm.VipCardOpenModel.AddVip.ConfirmPsw = txtconfirmpwd.PasswordText;
                vm.OkCommand.Execute();
            }
        }
        private void btncomplete_Click(object sender, RoutedEventArgs e)
        {
            if (vm != null && btncomplete.IsEnabled && vm.VipCardOpenModel.IsComplete)
            {
                // The card number and class boxes are restyled before LoadData reloads the form
                // for another card.
                txtcardno.Style = Application.Current.Resources["V2TextBoxEnabledBaseStyle"] as Style;
                txtvipclass.Style = Application.Current.Resources["V2TextBoxEnabledBaseStyle"] as Style;
                vm?.LoadData();
                querydialog.FocusEx();
            }
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            SwitchKey(false);
        }

        private void txtvip_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ButtonCommon_Click(null, null);
        }
        /// <summary>
        /// 输入处理
        /// </summary>
        /// <param name="isCutStr"></param>
        private void QueryText(bool isCutStr = false)
        {
            // Logs the helper's raw keys, their timing and its scan verdict with the current query
            // text.
            vm.logger.Info($"输入数据:{string.Join(",", CodesHelper.GetResult())},输入框数据{vm.VipCardOpenModel.QueryTxt}");
            vm.logger.Info($"输入间隔:{string.Join(",", CodesHelper.GetDurations())}");
            vm.logger.Info($"是否为扫码:{CodesHelper.IsScan()}");
            // An empty query sets QueryOperator to "0" and skips all further handling.
            if (string.IsNullOrEmpty(vm.VipCardOpenModel.QueryTxt)) { vm.VipCardOpenModel.QueryOperator = "0"; return; }
            if (CodesHelper.IsScan())
            {
                // A scanned query longer than one character sets QueryOperator to "3".
                if (!string.IsNullOrEmpty(vm.VipCardOpenModel.QueryTxt) &&
                    vm.VipCardOpenModel.QueryTxt.Length > 1)
                    vm.VipCardOpenModel.QueryOperator = "3";
            }
            // isCutStr is true from the scan Return path in ScanSucces, or when QueryMsg passes
            // true. With operator "3" and the config requesting it, the text goes through
            // HandleCardString and the operator becomes "1".
            if (isCutStr && vm.VipCardOpenModel.QueryOperator == "3" && IniCardConfig.NeedHandleCardString())
            {
                vm.VipCardOpenModel.QueryTxt = IniCardConfig.HandleCardString(vm.VipCardOpenModel.QueryTxt);
                vm.VipCardOpenModel.QueryOperator = "1";
            }
            else
            {
                // Otherwise, when the NoEnter option is set, the operator becomes "1" if
                // NeedStartEnd_NoEnter matches the untransformed text. The text then always passes
                // through HandleCardString_NoEnter.
                if (IniCardConfig.NeedHandleCardString_NoEnter())
                {
                    if (IniCardConfig.NeedStartEnd_NoEnter(vm.VipCardOpenModel.QueryTxt))
                    {
                        vm.VipCardOpenModel.QueryOperator = "1";
                    }
                    vm.VipCardOpenModel.QueryTxt = IniCardConfig.HandleCardString_NoEnter(vm.VipCardOpenModel.QueryTxt);
                }
            }
        }

        /// <summary>
        /// All four GotFocus handlers run the same CheckFunc.
        /// </summary>
        private void txtpwd_GotFocus(object sender, RoutedEventArgs e)
        {
            CheckFunc();
        }
        private void txtconfirmpwd_GotFocus(object sender, RoutedEventArgs e)
        {
            CheckFunc();
        }

        private void txttel_GotFocus(object sender, RoutedEventArgs e)
        {
            CheckFunc();
        }

        private void txtname_GotFocus(object sender, RoutedEventArgs e)
        {
            CheckFunc();
        }
        /// <summary>
        /// Focus plus SelectAll makes a click select the whole content, so typing replaces it.
        /// </summary>
        private void txtpwd_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.txtpwd.Focus();
            this.txtpwd.SelectAll();
        }

        private void txtconfirmpwd_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.txtconfirmpwd.Focus();
            this.txtconfirmpwd.SelectAll();
        }

        private void txttel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.txttel.Focus();
            this.txttel.SelectAll();
        }

        private void txtname_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.txtname.Focus();
            this.txtname.SelectAll();
        }

        private void Txttel_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit to the phone box clears its pending error.
            if (!string.IsNullOrEmpty(vm.VipCardOpenModel.PhontError))
            {
                vm.VipCardOpenModel.PhontError = null;
            }
            if (!string.IsNullOrEmpty(this.txttel.Text))
            {
                string cleanedInput = this.txttel.Text.Replace(" ", "");
                string formattedInput = FormatPhoneNumber(cleanedInput);

                // Setting Text raises TextChanged again. The formatted string reformats to itself,
                // so that nested pass changes nothing.
                this.txttel.Text = formattedInput;

                // The caret is placed at the end. Typing "1380" becomes "138 0" with the caret at
                // 5.
                this.txttel.SelectionStart = formattedInput.Length;
            }
        }

        /// <summary>
        /// 实现手机号3-4-4自动显示空格
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private string FormatPhoneNumber(string input)
        {
            // Splits the digits 3-4-rest. For example, "13800138000" becomes "138 0013 8000",
            // "13800" becomes "138 00", and three or fewer digits stay unchanged. The input length
            // is not limited here.
            if (input.Length > 7)
            {
                return input.Substring(0, 3) + " " + input.Substring(3, 4) + " " + input.Substring(7);
            }
            else if (input.Length > 3)
            {
                return input.Substring(0, 3) + " " + input.Substring(3);
            }
            else
            {
                return input;
            }
        }

        private void txtname_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Editing the name clears its pending error.
            if (!string.IsNullOrEmpty(vm.VipCardOpenModel.NameError))
            {
                vm.VipCardOpenModel.NameError = null;
            }
        }
        
        private void txtconfirmpwd_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit to the confirm box clears the mismatch flag and restores the normal style
            // that Verify replaced.
            vm.VipCardOpenModel.ShowPwdError = false;
            txtconfirmpwd.Style = Application.Current.Resources["TextBoxBaseStyle"] as Style;
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            // The default argument is false, so this button only toggles the keyboard.
            SwitchKey();
        }
    }
}
