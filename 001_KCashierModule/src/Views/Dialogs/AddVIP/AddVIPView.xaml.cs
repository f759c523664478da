/*
 * Code-behind for the add-member dialog. It walks keyboard focus through the type, number, name,
 * ID-card, optional remark and birthday fields, and it checks the required fields each time focus
 * moves forward or returns to a later field. Validation results go back to the view model as error
 * flags and as the enabled state of the add button. Self_Loaded must run first, because it
 * captures the view model into the vm field that the handlers use. Key handling is done in
 * OnPreviewKeyDown, which tunnels from the UserControl and so sees keys before the individual text
 * boxes do.
 */
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.CashierModule.ViewModels.Dialogs.AddVIP;
using K.Model.Responses;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs.AddVIP
{
    /// <summary>
    /// AddVIPView.xaml 的交互逻辑
    /// </summary>
    public partial class AddVIPView : UserControl
    {
        /// <summary>
        /// Set only in Self_Loaded from the DataContext; some handlers return early while it is
        /// still null.
        /// </summary>
        private AddVIPViewModel vm = null;

        public AddVIPView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Caches the view model, applies AutoControl to the grid and calls LoadMethod. It then
        /// picks the first field: a prefilled queryPhone goes into the number box, which takes
        /// focus, and otherwise the type box takes focus.
        /// </summary>
        private void Self_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is AddVIPViewModel vm )
            {
                this.vm = vm;
                AutoControl.Apply(this.grid);
                vm.LoadMethod();
                if (!string.IsNullOrWhiteSpace(vm.queryPhone))
                {
                    this.vipNumber.Text = vm.queryPhone;
                    this.vipNumber.Focus();
                    this.vipNumber.SelectAll();
                }
                else
                {
                    // Moves the caret to the end and then selects the whole type text, so the
                    // first keystroke replaces it.
                    this.vipType.SelectionStart = this.vipType.Text.Length;
                    this.vipType.SelectAll();
                    this.vipType.Focus();
                }
            }
        }


        /// <summary>
        /// Ignores every key while the loading overlay is visible. Return or Down moves forward
        /// only when the current field passes its check, and otherwise shows that field's error. Up
        /// moves back without checking. Left and Right switch gender whatever has focus. F1 opens
        /// the helper for the focused field, and F5 saves.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (this.vm?.ShowLoadingVis == Visibility.Visible) { return; }
            if (e.Key == Key.Escape)
            {
                this.vm?.ReturnCmd.Execute();
            }

            if (e.Key== Key.Return || e.Key==Key.Down)
            {
                if (this.vipType.IsFocused)
                {
                    if (SearchVIPType())
                    {
                        this.vipNumber.Focus();
                        this.vipNumber.SelectAll();
                    }
                    else
                    {
                        VIPType_Error();
                    }
                }
                else if (this.vipNumber.IsFocused)
                {
                    if (SearchVIPNumber())
                    {
                        this.vipName.Focus();
                        this.vipName.SelectAll();
                    }
                    else
                    {
                        VIPNumber_Error();
                    }
                }
                else if (vipName.IsFocused)
                {
                    if (SearchVIPName())
                    {
                        this.vipIdCard.Focus();
                        this.vipIdCard.SelectAll();
                    }
                    else
                    {
                        VIPName_Error();
                    }
                }
                else if (vipIdCard.IsFocused)
                {
                    // IsShowMemo decides whether the remark box is part of the forward chain; when
                    // it is not, ID card jumps straight to birthday.
                    if (this.vm.IsShowMemo)
                    {
                        this.vipRemark.Focus();
                        this.vipRemark.SelectAll();
                        e.Handled = true;
                    }
                    else
                    {
                        // Switches keyboard control on before moving to birthday; Handled stops
                        // the key from reaching the ID-card box.
                        vipBirthday.Focus();
                        ButtonUserControl_Click(null, null);
                        e.Handled = true;
                    }
                }
                else if (vipRemark.IsFocused)
                {
                    this.vipBirthday.Focus();
                    this.ButtonUserControl_Click(null, null);
                    e.Handled = true;
                }
            }
            else if (e.Key == Key.Up)
            {
                if (vipBirthday.IsFocused)
                {
                    if (this.vm.IsShowMemo)
                    {
                        this.vipRemark.Focus();
                        vipRemark.SelectAll();
                        e.Handled = true;
                    }
                    else
                    {
                        vipIdCard.Focus();
                        vipIdCard.SelectAll();
                        e.Handled = true;
                    }
                }
                else if (vipRemark.IsFocused)
                {
                    this.vipIdCard.Focus();
                    this.vipIdCard.SelectAll();
                    e.Handled = true;
                }
                else if (vipIdCard.IsFocused)
                {
                    this.vipName.Focus();
                    this.vipName.SelectAll();
                    e.Handled = true;
                }
                else if (vipName.IsFocused)
                {
                    this.vipNumber.Focus();
                    this.vipNumber.SelectAll();
                    e.Handled = true;
                }
                else if (vipNumber.IsFocused)
                {
                    this.vipType.Focus();
                    this.vipType.SelectAll();
                }
            }
            else if (e.Key == Key.Left)
            {
                // Left maps to radioMan with parameter "1" and Right to radioWoMan with parameter
                // "0"; the radio is checked directly as well as through the command.
                radioMan.IsChecked = true;
                vm.GenderSwitchCmd.Execute("1");
            }
            else if (e.Key == Key.Right)
            {
                radioWoMan.IsChecked = true;
                vm.GenderSwitchCmd.Execute("0");
            }
            else if (vipType.IsFocused && e.Key == Key.F1)
            {
                // Passes the number box as the command parameter.
                this.vm.SelectTypeCmd.Execute(this.vipNumber);
                return ;
            }
            else if (vipName.IsFocused && e.Key == Key.F1)
            {
                this.ButtonUserControl_Click(null,null);
                this.vm.ShowSystemKeyCmd.Execute();
                return ;
            }
            else if (vipIdCard.IsFocused && e.Key == Key.F1)
            {
                this.ButtonUserControl_Click(null, null);
                this.vm.ShowSystemKeyCmd.Execute();
                return;
            }
            else if (vipRemark.IsFocused && e.Key == Key.F1)
            {
                this.ButtonUserControl_Click(null, null);
                this.vm.ShowSystemKeyCmd.Execute();
                return;
            }
            else if (vipBirthday.IsFocused && e.Key == Key.F1)
            {
                this.ButtonUserControl_Click(null, null);
                this.vm.SelectBirthdayCmd.Execute();
                return;
            }
            //F5 保存
            else if (vm.BtnAddEnabled && e.Key == Key.F5)
            {
                vm.ConfirmAddCmd.Execute();
            }
        }

        #region 输入控制
        /// <summary>
        /// VIP类型验证失败
        /// </summary>
        private void VIPType_Error()
        {
            // Clears the chosen type so a failed lookup leaves nothing selected, raises the error
            // flag and puts focus back with the text selected for retyping.
            vm.SelectVIPType = null;
            vm.ShowTypeError = true;
            this.vipType.Focus();
            this.vipType.SelectAll();
        }

        /// <summary>
        ///会员号验证失败
        /// </summary>
        private void VIPNumber_Error()
        {
            vm.ShowNumberError = true;
            this.vipNumber.Focus();
            this.vipNumber.SelectAll();
        }

        //会员姓名验证失败
        private void VIPName_Error()
        {
            vm.ShowNameError = true;
            this.vipName.Focus();
            this.vipName.SelectAll();
        }

        /// <summary>
        /// 搜索查找VIPType
        /// </summary>
        /// <param name="change">是否更改</param>
        /// <returns></returns>
        private Boolean SearchVIPType(Boolean change = true)
        {
            Boolean flag = true;
            if (vm?.IsMustType == true)
            {
                int nums = 0;
                string vipTypeStr = this.vipType.Text;
                foreach (CategoriesInfo item in vm?.VIPTypeList)
                {
                    if (item.name_ext.StartsWith(vipTypeStr))
                    {
                        nums++;
                        vm.SelectVIPType = item;
                    }
                }
                if (nums == 1)
                {
                    // JudgeBtnEnabled passes false so checking during typing does not rewrite the
                    // text under the user, which would raise TextChanged again.
                    if (change)
                        this.vipType.Text = vm?.SelectVIPType?.name_ext;
                }
                else
                {
                    flag = false;
                }
            }
            return flag;
        }

        /// <summary>
        /// 搜索查找VIPNumber
        /// </summary>
        /// <returns>true 搜索验证通过</returns>
        private Boolean SearchVIPNumber()
        {
            Boolean flag = true;
            if (vm?.IsMustNumber == true)
            {
                // Spaces are removed before the length test, so "138 0013 8000" counts as 11
                // characters and passes.
                if (this.vipNumber.Text.Replace(" ", "")?.Length != 11)
                {
                    flag = false;
                }
            }
            return flag;
        }

        /// <summary>
        /// 搜索查找VIPName
        /// </summary>
        /// <returns></returns>
        private Boolean SearchVIPName()
        {
            Boolean flag = true;
            // When the name is required, empty or whitespace-only text fails.
            if (vm?.IsMustName == true && string.IsNullOrWhiteSpace(vipName.Text))
            {
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Clicking into the type, number or name box selects all of its text, matching keyboard
        /// navigation.
        /// </summary>
        private void vipType_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.vipType.Focus();
            this.vipType.SelectAll();
        }
        private void vipNumber_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.vipNumber.Focus();
            this.vipNumber.SelectAll();
        }
        private void vipName_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.vipName.Focus();
            this.vipName.SelectAll();
        }

        /// <summary>
        /// 限制会员号输入框只能输入数字
        /// </summary>
        private void vipNumber_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) ||
                (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9) ||
                e.Key == Key.Delete || //删除
                e.Key == Key.Enter || e.Key == Key.Back ||  //回车,退格
                e.Key == Key.Tab ||                         //tab
                e.Key == Key.Escape ||                      //Esc
                e.Key == Key.Right || e.Key == Key.Left ||  //左右方向
                (e.KeyboardDevice.Modifiers == ModifierKeys.Control &&
                  e.Key == Key.A))
            { }
            else
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// 输入验证,内容改变
        /// </summary>
        private void vipType_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.vm?.ShowTypeError == true)
                this.vm.ShowTypeError = false;
            //验证通过,按钮高亮时间
            JudgeBtnEnabled();
            if (vm.isFirst)
            {
                this.vipType.Focus();
                vipType.SelectionStart = vipType.Text.Length;
                this.vipType.SelectAll();
                vm.isFirst = false;
            }
        }
        private void vipNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.vm?.ShowNumberError == true)
                this.vm.ShowNumberError = false;
            // Keeps the caret at the end after each change.
            this.vipNumber.SelectionStart = this.vipNumber.Text.Length;
            JudgeBtnEnabled();
        }
        private void vipName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.vm?.ShowNameError == true)
                this.vm.ShowNameError = false;
            JudgeBtnEnabled();
        }
        /// <summary>
        /// Runs all three checks without altering the type text. It short-circuits, so a failed
        /// type check skips the number and name checks.
        /// </summary>
        private void JudgeBtnEnabled()
        {
            if (SearchVIPType(false) && SearchVIPNumber() && SearchVIPName())
            {
                vm.BtnAddEnabled = true;
            }
            else
            {
                vm.BtnAddEnabled = false;
            }
        }

        private void vipType_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Entering the number box first requires a valid type; a failure pulls focus back to the
        /// type box.
        /// </summary>
        private void vipNumber_GotFocus(object sender, RoutedEventArgs e)
        {
            if (vm == null) return;
            JudgeMustCheckFocus(CheckType.Number);
        }

        private void vipName_GotFocus(object sender, RoutedEventArgs e)
        {
            if (vm == null) return;
            // When the name is optional, All is equivalent to Name, because SearchVIPName always
            // passes in that case.
            if(vm.IsMustName)
                JudgeMustCheckFocus(CheckType.Name);
            else
                JudgeMustCheckFocus(CheckType.All);
        }
        private void radioMan_Click(object sender, RoutedEventArgs e)
        {
            JudgeMustCheckFocus(CheckType.All);
        }

        /// <summary>
        /// 按检查类型依次验证前面的必填项
        /// </summary>
        /// <param name="checkType">检查类型</param>
        private void JudgeMustCheckFocus(CheckType checkType)
        {
            switch (checkType) {
                case CheckType.Type:break;
                case CheckType.Number:
                case CheckType.Name:
                case CheckType.All:
                    if (!SearchVIPType())
                    {
                        VIPType_Error();
                    }
                    else
                    {
                        if(checkType == CheckType.Name || checkType == CheckType.All)
                        {
                            if (!SearchVIPNumber())
                            {
                                VIPNumber_Error();
                            }
                            else
                            {
                                if (checkType == CheckType.All)
                                {
                                    if (!SearchVIPName())
                                    {
                                        VIPName_Error();
                                    }
                                }
                            }
                        }
                    }
                    break;
            }
        }

        private void vipName_LostFocus(object sender, RoutedEventArgs e)
        {
            // Closes the touch keyboard whenever the name box loses focus; the ID-card and remark
            // boxes do the same.
            TouchKeyBoardHelper.CloseKeyBoardFun();
        }
        #endregion

        #region 身份证验证
        /// <summary>
        /// 触屏使用快速输入快速输入
        /// </summary>
        private void vipBirthday_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text != "\r")
            {
                this.ButtonUserControl_Click(null, null);
                vm.SelectBirthdayCmd.Execute();
            }
        }

        private void vipIdCard_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Works on the sender, so it assumes the handler is attached to a CommonTextBox.
            CommonTextBox box = (CommonTextBox)sender;
            box.Focus();
            box.SelectAll();
        }

        private void vipIdCard_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void vipIdCard_GotFocus(object sender, RoutedEventArgs e)
        {
            JudgeMustCheckFocus(CheckType.All);
        }

        private void vipIdCard_LostFocus(object sender, RoutedEventArgs e)
        {
            TouchKeyBoardHelper.CloseKeyBoardFun();
        }
        #endregion

        #region 备注
        private void vipRemark_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Unlike the other boxes, clicking the remark box places the caret at the end instead
            // of selecting all, so text can be appended.
            vipRemark.Focus();
            vipRemark.SelectionStart = vipRemark.Text.Length;
        }
        private void vipRemark_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void vipRemark_GotFocus(object sender, RoutedEventArgs e)
        {
            JudgeMustCheckFocus(CheckType.All);
        }

        private void vipRemark_LostFocus(object sender, RoutedEventArgs e)
        {
            TouchKeyBoardHelper.CloseKeyBoardFun();
        }
        #endregion

        #region 生日
        /// <summary>
        /// Reaching birthday by any route re-runs the full check of type, number and name.
        /// </summary>
        private void vipBirthday_GotFocus(object sender, RoutedEventArgs e)
        {
            JudgeMustCheckFocus(CheckType.All);
        }
        #endregion


        /// <summary>
        /// Opens the type selector and passes the number box as the command parameter, as F1 in the
        /// type box does.
        /// </summary>
        private void vipType_More(object sender, RoutedEventArgs e)
        {
            if (this.vm == null) return;
            this.vm.SelectTypeCmd.Execute(this.vipNumber);
        }

        /// <summary>
        /// Only ever turns IsKeyControlChecked on and never off. The keyboard handler calls it with
        /// null arguments, which it does not use.
        /// </summary>
        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            if (this.vm == null) return;
            if (!vm.IsKeyControlChecked)
            {
                vm.IsKeyControlChecked = !vm.IsKeyControlChecked;
            }
        }

        private void vipBirthday_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ButtonUserControl_Click(null, null);
        }

        private void vipBirthday_More(object sender, RoutedEventArgs e)
        {
            if (this.vm == null) return;
            this.vm.SelectBirthdayCmd.Execute();
        }
    }
}
