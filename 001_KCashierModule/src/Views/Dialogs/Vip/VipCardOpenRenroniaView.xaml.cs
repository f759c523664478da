/*
 * Code-behind for a member-card opening dialog that moves keyboard focus through six fields
 * (phone, member type, name, birthday, password, confirm password), checks the other fields
 * whenever one gains focus, and starts a member lookup when the phone box is left or Enter is
 * pressed there. Keys reach it in two ways: OnPreviewKeyDown forwards every key to
 * QuickKeyManager, which runs the actions that LoadAction registers, and it also handles Up and
 * Down itself. UserControl_Loaded must run first with a VipCardOpenRenroniaViewModel as
 * DataContext, because most handlers then use vm without checking it. The fields isCheck, flag and
 * isBtnClose are shared between the focus handlers, the Enter action and the close button, and
 * they decide whether leaving the phone box triggers a lookup. When the virtual keyboard is
 * enabled, SetLocation shows a marker for the focused field and scrolls the form to a fixed offset
 * for it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using K.Core.Definition;
using K.CashierModule.ViewModels.Dialogs;
using K.Core.Tools;
using K.CashierModule.ViewModels.Dialogs.Vip;
using K.Controls.Controls;
using System.Windows.Controls.Primitives;
using Mapster;
using Newtonsoft.Json;

namespace K.CashierModule.Views.Dialogs.Vip
{
    /// <summary>
    /// VipCardOpenRenroniaView.xaml 的交互逻辑
    /// </summary>
    public partial class VipCardOpenRenroniaView : UserControl
    {
        /// <summary>
        /// Set only in UserControl_Loaded when the DataContext is a VipCardOpenRenroniaViewModel;
        /// many handlers use it without a null check, so they assume Loaded has already run with
        /// that DataContext.
        /// </summary>
        VipCardOpenRenroniaViewModel vm;

        /// <summary>
        /// Set to false by every failed check (VIPType_Error, VerifyName, VerifyPwd) and by the
        /// failure branches of txttel_GotFocus. Only txttel_GotFocus sets it back to true, when all
        /// its checks pass. txttel_LostFocus looks up a member or switches to anonymous only while
        /// this is true.
        /// </summary>
        bool isCheck = true;
        /// <summary>
        /// Set to true by the Enter action when it starts a lookup from the phone box, so the
        /// LostFocus that follows does not query a second time. vipType_GotFocus clears it again.
        /// </summary>
        bool flag = false;
        /// <summary>
        /// Set by the close button before CloseCommand runs, so that focus leaving the phone box
        /// while the dialog closes does not start a lookup. Once set, nothing here clears it.
        /// </summary>
        bool isBtnClose = false;
        /// <summary>
        /// Holds the phone text as it was when the phone box last lost focus or was cleared.
        /// </summary>
        string tempTxt = string.Empty;

        public VipCardOpenRenroniaView()
        {
            InitializeComponent();
        }


        #region 快捷键
        /// <summary>
        /// The key is passed to QuickKeyManager together with this view's type, so the actions
        /// registered in LoadAction run before the Up and Down navigation below.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // When Alt is held, WPF reports Key.System and puts the real key in SystemKey, so a
            // combination such as Alt+F is still dispatched as F.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key));
            base.OnPreviewKeyDown(e);

            // Up moves to the previous field in the fixed order phone, type, name, birthday,
            // password, confirm. Pressing Up in the phone box moves nothing, but the key is still
            // consumed.
            if (e.Key == Key.Up)
            {
                //会员类型
                if (vipType.IsFocused)
                {
                    txttel.Focus();
                    txttel.SelectAll();
                }
                //名称
                else if (txtname.IsFocused)
                {
                    vipType.Focus();
                    vipType.SelectAll();
                }
                //会员生日
                else if (vipBirthday.IsFocused)
                {
                    txtname.Focus();
                    txtname.SelectAll();
                }
                //密码
                else if (txtpwd.IsFocused)
                {
                    vipBirthday.Focus();
                    vipBirthday.SelectAll();
                }
                //确认密码
                else if (txtconfirmpwd.IsFocused)
                {
                    txtpwd.Focus();
                    txtpwd.SelectAll();
                }


                // Marking the key handled stops WPF's default arrow behaviour from also moving the
                // caret or scrolling.
                e.Handled = true;
            }

            if (e.Key == Key.Down)
            {
                if (txttel.IsFocused)
                {
                    // The phone box can be left downward only while no phone error is shown. This
                    // keeps the user there until the number is corrected.
                    if (string.IsNullOrEmpty(vm.VipCardOpenModel.PhontError))
                    {
                        vipType.Focus();
                        vipType.SelectAll();
                    }
                }
                else if (vipType.IsFocused)
                {
                    txtname.Focus();
                    txtname.SelectAll();
                }
                else if (txtname.IsFocused)
                {
                    vipBirthday.Focus();
                    vipBirthday.SelectAll();
                }
                else if (vipBirthday.IsFocused)
                {
                    txtpwd.Focus();
                    txtpwd.SelectAll();
                }
                else if (txtpwd.IsFocused)
                {
                    txtconfirmpwd.Focus();
                    txtconfirmpwd.SelectAll();
                }

                e.Handled = true;
            }

        }
        #endregion

        #region 窗口加载事件/按钮点击
        /// <summary>
        /// Only a DataContext of the expected view model gets wired up. For that case it loads
        /// data, subscribes QueryTextErrMsg to the QueryMsg callbacks, and puts focus in the phone
        /// box.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            VipCardOpenRenroniaViewModel t = this.DataContext as VipCardOpenRenroniaViewModel;
            if (t != null)
            {
                vm = t;
                AutoControl.Apply(grid);
                this.Focusable = true;
                t.LoadDataCommand.Execute();
                t.QueryMsg += QueryTextErrMsg;
                if (!t.IsOpenVirtualKeyboard)
                {
                    t.VipCardOpenModel.ShowKeyboard = false;
                    // In WPF a Height of NaN means auto size, so without the virtual keyboard the
                    // scroll area fits its content instead of the fixed 480 used when the keyboard
                    // is shown.
                    scroll.Height = double.NaN;
                }

                // The control itself is focused first, then the phone box, so the phone box's
                // GotFocus and SetLocation logic runs on open.
                this.Focus();

                txttel.Focus();
                txttel.SelectAll();
            }
            // Runs even when the DataContext is not the expected view model, but the actions it
            // registers read vm when they fire.
            LoadAction();
        }

        /// <summary>
        /// In named mode, emptying the phone box switches back to an anonymous card through
        /// ClearTelTxt. Any edit clears a shown phone error, which lets Down, Enter and the
        /// LostFocus lookup proceed again.
        /// </summary>
        private void Txttel_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm != null && !vm.IsAnonymous)
            {
                if (string.IsNullOrEmpty(txttel.Text))
                {
                    vm.logger.Info("清空手机文本框全部内容时，清空");
                    ClearTelTxt();
                }
            }

            if (!string.IsNullOrEmpty(vm.VipCardOpenModel.PhontError))
            {
                vm.VipCardOpenModel.PhontError = null;
            }
        }

        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            // Must be set before CloseCommand runs, because closing can move focus out of the
            // phone box and fire txttel_LostFocus.
            isBtnClose = true;
            if (vm != null)
            {
                vm.CloseCommand.Execute();
            }
        }

        private void btnChange_Click(object sender, RoutedEventArgs e)
        {
            // Only allowed before the card is complete. It clears both password boxes and returns
            // the user to the phone box.
            if (vm != null && !vm.VipCardOpenModel.IsComplete)
            {
                vm.ChangeCommand.Execute();
                txtpwd.Text = "";
                txtconfirmpwd.Text = "";

                txttel.Focus();
                txttel.SelectAll();
            }
        }

        /// <summary>
        /// Runs CompleteCommand, makes the type box focusable again, clears the passwords and
        /// forces the keyboard area on (SwitchKey(true) gives a scroll height of 480). It moves
        /// focus to the phone box only when that box is empty, then repositions the scroll.
        /// </summary>
        private void btncomplete_Click(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                vm.CompleteCommand.Execute();
                vm.VipCardOpenModel.IsFocusable = true;
                txtpwd.Text = "";
                txtconfirmpwd.Text = "";
                SwitchKey(true);
                if (string.IsNullOrEmpty(txttel.Text))
                {
                    txttel.Focus();
                    txttel.SelectAll();
                }

                SetLocation();
            }
        }

        private void btnok_Click(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                // CheckFocus runs the phone, type, password and name checks in order. The password
                // texts are copied into AddVip just before OkCommand, and only when every check
                // passes.
                if (CheckFocus())
                {
                    vm.VipCardOpenModel.AddVip.Psw = txtpwd.PasswordText;
                    vm.VipCardOpenModel.AddVip.ConfirmPsw = txtconfirmpwd.PasswordText;
                    vm.OkCommand.Execute();
                }
            }
        }
        #endregion

        private void vipType_LostFocus(object sender, RoutedEventArgs e)
        {
            // Gives the type box a uniform padding of 20 when it loses focus.
            vipType.Padding = new Thickness(20);
        }

        private void vipType_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Typing in the type box hides the type error raised by VIPType_Error.
            if (vm?.VipCardOpenModel.ShowTypeError == true)
            {
                vm.VipCardOpenModel.ShowTypeError = false;
            }
        }


        private void vipType_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A mouse release in the type box focuses it and selects all of its text, so the next
            // typed text replaces it.
            vipType.Focus();
            vipType.SelectAll();
        }

        #region 元素获得焦点前判断是否需要切换焦点

        /// <summary>
        /// Each GotFocus handler below checks the other fields when focus arrives, unless the card
        /// is already complete. A failing check moves focus back to the field that failed. Here the
        /// order is type, password, then name, and the result is also written to isCheck, which
        /// decides what txttel_LostFocus does next.
        /// </summary>
        private void txttel_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!vm.VipCardOpenModel.IsComplete)
            {
                if (VerifyVIPType())
                {
                    if (!VerifyPwd())
                    {
                        isCheck = false;
                        e.Handled = true;
                    }
                    else if (!VerifyName())
                    {
                        isCheck = false;
                        e.Handled = true;
                    }
                    else
                    {
                        isCheck = true;
                    }
                }
                else
                {
                    isCheck = false;
                    // VIPType_Error moves focus to the type box, so an unmatched type pulls the
                    // user away from the phone box.
                    VIPType_Error();
                }
            }

            // Every focus change ends in SetLocation, which updates the field markers and the
            // scroll offset.
            SetLocation();
        }
        private void txttel_LostFocus(object sender, RoutedEventArgs e)
        {
            // Looks up a member only when all of these hold: the phone box has text, no phone
            // error is shown, Enter has not already started a lookup (flag), the dialog is not
            // closing, and the last checks passed. The "0" argument is passed the same way by the
            // Enter action.
            if (!string.IsNullOrEmpty(txttel.Text) && string.IsNullOrEmpty(vm.VipCardOpenModel.PhontError) && flag == false && !isBtnClose && isCheck)
            {
                vm.logger.Info("鼠标离开手机文本框---查询会员");
                vm.QueryVipCommand.Execute("0");

                SetLocation();
            }
            //匿名变更记名-手机为空并且为匿名卡并且会员类型信息正确
            else if (string.IsNullOrEmpty(txttel.Text) && !vm.IsAnonymous && isCheck)
            {
                vm.VipCardOpenModel.ShowTxtMsg = true;
                vm.VipCardOpenModel.RightMsg = Controls.Properties.Lang.label_anonymous_member_opens_card;
                vm.VipCardOpenModel.RightMsg1 = Controls.Properties.Lang.tip_no_need_to_enter_the_membership;
                vm.VipCardOpenModel.AddVip.VipClass = "";
                vm.VipCardOpenModel.AddVip.VipName = "";
                vm.VipCardOpenModel.AddVip.Psw = "";
                vm.VipCardOpenModel.AddVip.ConfirmPsw = "";
                vm.IsAnonymous = true;
            }
            else if (!string.IsNullOrEmpty(vm.VipCardOpenModel.PhontError))
            {
                // Only these lookup-failure messages (the localized not-found text and two fixed
                // service errors) are cleared and retried on leaving the box. Any other phone
                // error stays until the text is edited.
                if (vm.VipCardOpenModel.PhontError == Controls.Properties.Lang.tip_no_member_information_found
                    || vm.VipCardOpenModel.PhontError == "无法访问有数会员服务，请稍后重试"
                    || vm.VipCardOpenModel.PhontError.Contains("无法查询线上会员"))
                {
                    vm.logger.Info("txttel_LostFocus查询会员服务连不上");
                    vm.VipCardOpenModel.PhontError = "";
                    vm.QueryVipCommand.Execute("0");
                }
            }
            // The text is recorded in every branch, including when no lookup runs.
            tempTxt = txttel.Text;
        }

        /// <summary>
        /// Checks the phone, then the passwords, then the name. A phone error also empties
        /// VipClass. Resetting flag lets a later exit from the phone box start a new lookup.
        /// </summary>
        private void vipType_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!vm.VipCardOpenModel.IsComplete)
            {
                if (!VerifyTel())
                {
                    vm.VipCardOpenModel.AddVip.VipClass = "";
                    e.Handled = true;
                }
                else if (!VerifyPwd())
                {
                    e.Handled = true;
                }
                else if (!VerifyName())
                {
                    e.Handled = true;
                }
                flag = false;
            }

            SetLocation();
        }

        /// <summary>
        /// Checks the type first, then the phone and the passwords. An unmatched type sends focus
        /// to the type box through VIPType_Error.
        /// </summary>
        private void txtname_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!vm.VipCardOpenModel.IsComplete)
            {
                if (VerifyVIPType())
                {
                    if (!VerifyTel())
                    {
                        e.Handled = true;
                    }
                    else if (!VerifyPwd())
                    {
                        e.Handled = true;
                    }
                }
                else
                {
                    VIPType_Error();
                }
            }

            SetLocation();
        }

        /// <summary>
        /// Hides the extra keyboard panel shown for the name box. While ShowTxtMsg is on, empty
        /// phone and name boxes mark the card anonymous, and a non-empty name switches the banner
        /// to a new named member.
        /// </summary>
        private void txtname_LostFocus(object sender, RoutedEventArgs e)
        {
            spkeyboard.Visibility = Visibility.Hidden;
            if (string.IsNullOrEmpty(txttel.Text) && string.IsNullOrEmpty(txtname.Text) && vm.VipCardOpenModel.ShowTxtMsg)
            {
                vm.VipCardOpenModel.RightMsg = Controls.Properties.Lang.label_anonymous_member_opens_card;
                vm.VipCardOpenModel.RightMsg1 = Controls.Properties.Lang.tip_no_need_to_enter_the_membership;
                vm.IsAnonymous = true;
                return;
            }

            if (!string.IsNullOrEmpty(txtname.Text) && vm.VipCardOpenModel.ShowTxtMsg)
            {
                vm.VipCardOpenModel.RightMsg = Controls.Properties.Lang.label_new_member_opens_card;
                vm.VipCardOpenModel.RightMsg1 = Controls.Properties.Lang.label_register_member_information_and_open_a_card;
                vm.IsAnonymous = false;
            }
        }
        /// <summary>
        /// The password match is checked before anything else. Only when it passes are the type,
        /// phone and name checked, in that order.
        /// </summary>
        private void txtpwd_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!vm.VipCardOpenModel.IsComplete)
            {
                if (VerifyPwd())
                {
                    if (VerifyVIPType())
                    {
                        if (!VerifyTel())
                        {
                            e.Handled = true;
                        }
                        else if (!VerifyName())
                        {
                            e.Handled = true;
                        }
                    }
                    else
                    {
                        VIPType_Error();
                    }

                }
                else
                {
                    e.Handled = true;
                }
            }

            SetLocation();
        }

        /// <summary>
        /// The password match is not checked when the confirm box gains focus. It is checked later
        /// by Enter, OK or focusing another field.
        /// </summary>
        private void txtconfirmpwd_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!vm.VipCardOpenModel.IsComplete)
            {
                if (VerifyVIPType())
                {
                    if (!VerifyTel())
                    {
                        e.Handled = true;
                    }
                    else if (!VerifyName())
                    {
                        e.Handled = true;
                    }
                }
                else
                {
                    VIPType_Error();
                }
            }

            SetLocation();
        }

        #endregion

        #region txt点击时获得焦点并全选
        /// <summary>
        /// A mouse release in any of these boxes focuses it and selects all of its text, so the
        /// next typed text replaces it.
        /// </summary>
        private void txttel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txttel.Focus();
            txttel.SelectAll();
        }

        private void txtname_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtname.Focus();
            txtname.SelectAll();
        }

        private void txtpwd_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtpwd.Focus();
            txtpwd.SelectAll();
        }

        private void txtconfirmpwd_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            txtconfirmpwd.Focus();
            txtconfirmpwd.SelectAll();
        }

        #endregion

        #region 快捷键事件
        /// <summary>
        /// Registers the dialog's quick-key actions, keyed by QuickKeyDefined ids. OnPreviewKeyDown
        /// dispatches to them. The button handlers are called with null arguments, which they do
        /// not read.
        /// </summary>
        private void LoadAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipCardOpenRenroniaView_Close, () =>
            {
                ButtonUserControl_Click(null, null);
            });
            // On Enter: once the card is complete, Enter works as the Complete button. Otherwise
            // it either starts a lookup from the phone box or moves focus one field forward. The
            // birthday, password and confirm steps run only while ShowTxtMsg is on.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipCardOpenRenroniaView_Enter, () =>
            {
                if (vm != null)
                {
                    if (vm.VipCardOpenModel.IsComplete)
                    {
                        btncomplete_Click(null, null);
                    }
                    else
                    {
                        if (txttel.IsFocused)
                        {
                            // Checks the bound AddVip.Phone, not the box text. When it has a
                            // value, flag is set first so the LostFocus that follows the lookup
                            // does not query again.
                            if (!string.IsNullOrEmpty(vm.VipCardOpenModel.AddVip.Phone))
                            {
                                flag = true;
                                if (!string.IsNullOrEmpty(vm.VipCardOpenModel.PhontError))
                                {
                                    // Clears the same lookup-failure messages as txttel_LostFocus,
                                    // so pressing Enter retries the lookup.
                                    if (vm.VipCardOpenModel.PhontError == Controls.Properties.Lang.tip_no_member_information_found
                                        || vm.VipCardOpenModel.PhontError == "无法访问有数会员服务，请稍后重试"
                                        || vm.VipCardOpenModel.PhontError.Contains("无法查询线上会员"))
                                    {
                                        vm.VipCardOpenModel.PhontError = "";
                                    }
                                }
                                vm.logger.Info("Enter离开手机文本框---查询会员");
                                vm.QueryVipCommand.Execute("0");
                            }
                            else if (string.IsNullOrEmpty(vm.VipCardOpenModel.PhontError))
                            {
                                vipType.Focus();
                                vipType.SelectAll();
                            }

                        }
                        else if (vipType.IsFocused)
                        {
                            txtname.Focus();
                            txtname.SelectAll();
                        }
                        else if (txtname.IsFocused)
                        {
                            vipBirthday.Focus();
                            vipBirthday.SelectAll();
                        }
                        else if (vm.VipCardOpenModel.ShowTxtMsg)
                        {
                            if (vipBirthday.IsFocused)
                            {
                                txtpwd.Focus();
                                txtpwd.SelectAll();
                                // The extra keyboard panel is hidden only when no name error is
                                // showing.
                                if (string.IsNullOrEmpty(vm.VipCardOpenModel.NameError))
                                {
                                    spkeyboard.Visibility = Visibility.Hidden;
                                }
                            }
                            else if (txtpwd.IsFocused)
                            {
                                txtconfirmpwd.Focus();
                                txtconfirmpwd.SelectAll();
                            }
                            else if (txtconfirmpwd.IsFocused)
                            {
                                // Enter in the confirm box runs the final checks: password match,
                                // then type, then VerifyTel, which also copies the phone text into
                                // PhoneConvert. Nothing is submitted here.
                                if (VerifyPwd())
                                {
                                    if (VerifyVIPType())
                                    {
                                        VerifyTel();
                                    }
                                    else
                                    {
                                        VIPType_Error();
                                    }
                                }
                            }
                        }
                    }
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipCardOpenRenroniaView_Change, () =>
            {
                btnChange_Click(null, null);
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipCardOpenRenroniaView_Ok, () =>
            {
                btnok_Click(null, null);
            });
            // The system key opens a picker for the focused field: type list for the type box, the
            // system keyboard for the name box, and the date picker for the birthday box.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipCardOpenRenroniaView_SystemKey, () =>
            {
                if (vipType.IsFocused)
                {
                    vm?.SelectTypeCommand.Execute();
                }
                else if (txtname.IsFocused)
                {
                    vm?.ShowSystemKeyCommand.Execute();
                }
                else if (vipBirthday.IsFocused)
                {
                    vm?.SelectBirthdayCmd.Execute();
                }
            });
            // Left passes "1" and Right passes "0" to GenderSwitchCmd, and only before the card is
            // complete.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipCardOpenRenroniaView_Left, () =>
            {
                if (vm != null)
                {
                    if (!vm.VipCardOpenModel.IsComplete)
                    {
                        vm.GenderSwitchCmd.Execute("1");
                    }
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipCardOpenRenroniaView_Right, () =>
            {
                if (vm != null)
                {
                    if (!vm.VipCardOpenModel.IsComplete)
                    {
                        vm.GenderSwitchCmd.Execute("0");
                    }
                }
            });
        }
        #endregion

        #region 内部方法
        /// <summary>
        /// With true, it always shows the keyboard and fixes the scroll height at 480. With false,
        /// it toggles based on whether the keyboard control is currently visible. The parameter is
        /// separate from the flag field.
        /// </summary>
        private void SwitchKey(bool flag = false)
        {
            if (flag)
            {
                vm.VipCardOpenModel.ShowKeyboard = true;
                scroll.Height = 480;
            }
            else
            {
                if (keyboard.Visibility == Visibility.Visible)
                {
                    vm.VipCardOpenModel.ShowKeyboard = false;
                    scroll.Height = double.NaN;
                }
                else
                {
                    vm.VipCardOpenModel.ShowKeyboard = true;
                    scroll.Height = 480;
                }
            }
            SetLocation();
        }


        /// <summary>
        /// Hides every field marker and the name keyboard panel, then shows only the marker for the
        /// focused field. Each field has a fixed offset: phone 0, type 40, name 140, birthday 360,
        /// password 460, confirm 560. For example, focusing the password box with the keyboard
        /// shown makes impwd visible and scrolls to 460.
        /// </summary>
        private void SetLocation()
        {

            impwd.Visibility = Visibility.Hidden;
            imconfirmpwd.Visibility = Visibility.Hidden;
            imtel.Visibility = Visibility.Hidden;
            imname.Visibility = Visibility.Hidden;
            imviptype.Visibility = Visibility.Hidden;
            spkeyboard.Visibility = Visibility.Hidden;

            // Without the virtual keyboard nothing is marked and the scroll area returns to auto
            // height.
            if (vm.IsOpenVirtualKeyboard)
            {
                Vector v = new Vector();
                if (txttel.IsFocused && !txttel.IsReadOnly)
                {
                    v = new Vector(0, 0);
                    imtel.Visibility = Visibility.Visible;
                }
                else if (vipType.IsFocused && vm.VipCardOpenModel.IsFocusable)
                {
                    v = new Vector(0, 40);
                    imviptype.Visibility = Visibility.Visible;
                }
                else if (txtname.IsFocused && !txtname.IsReadOnly)
                {
                    v = new Vector(0, 140);
                    imname.Visibility = Visibility.Visible;

                    spkeyboard.Visibility = Visibility.Visible;
                }
                else if (vipBirthday.IsFocused && vipBirthday.IsReadOnly)
                {
                    v = new Vector(0, 360);
                }
                else if (txtpwd.IsFocused)
                {
                    v = new Vector(0, 460);
                    impwd.Visibility = Visibility.Visible;
                }
                else if (txtconfirmpwd.IsFocused)
                {
                    v = new Vector(0, 560);
                    imconfirmpwd.Visibility = Visibility.Visible;
                }

                if (vm.VipCardOpenModel.ShowKeyboard)
                {
                    // An offset of 0 (phone box, or no matching field) leaves the scroll position
                    // as it is instead of scrolling to the top.
                    if (v.Y != 0)
                    {
                        scroll.ScrollToVerticalOffset(v.Y);
                    }
                }
                else
                {
                    scroll.ScrollToTop();
                }
            }
            else
            {
                vm.VipCardOpenModel.ShowKeyboard = false;
                scroll.Height = double.NaN;
            }
        }

        /// <summary>
        /// Passes whenever no phone error is set. As a side effect, each pass copies the raw phone
        /// text into AddVip.PhoneConvert. A failure puts focus back in the phone box.
        /// </summary>
        private bool VerifyTel()
        {
            if (!string.IsNullOrEmpty(vm.VipCardOpenModel.PhontError))
            {
                txttel.Focus();
                txttel.SelectAll();
                return false;
            }
            else
            {
                vm.VipCardOpenModel.AddVip.PhoneConvert = txttel.Text;
                return true;
            }
        }

        /// <summary>
        /// Groups the text as 3, 4 and the rest, separated by spaces. For example, "13812345678"
        /// becomes "138 1234 5678" and "12345" becomes "123 45". Text of 3 characters or fewer
        /// leaves Phone unchanged.
        /// </summary>
        private void TelConvert(string value)
        {
            string val = value?.ToString() ?? "";

            if (val.Length > 7)
            {
                vm.VipCardOpenModel.AddVip.Phone = val.Substring(0, 3) + " " + val.Substring(3, 4) + " " + val.Substring(7);
            }
            else if (val.Length > 3)
            {
                vm.VipCardOpenModel.AddVip.Phone = val.Substring(0, 3) + " " + val.Substring(3);
            }
        }

        /// <summary>
        /// 验证VIPType是否带出数据
        /// </summary>
        /// <param name="change">是否修改输入框的数据</param>
        /// <returns></returns>
        private bool VerifyVIPType(bool change = true)
        {
            // An empty type box passes. Otherwise the first entry whose name_ext starts with the
            // typed text is selected, and the box is completed to the full name unless change is
            // false. VipClass is filled only when it is still empty. No match, a missing list or a
            // null vm all return false.
            var flag = true;
            if (!string.IsNullOrEmpty(vipType.Text))
            {
                var typeTxt = vipType.Text;
                // Find returns the first match in list order. For example, typing "G" when both
                // "Gold" and "Green" exist picks whichever comes first.
                var vipType2 = vm?.VipCardOpenModel.VIPTypeList?.Find(f => f.name_ext.StartsWith(typeTxt));
                if (vipType2 != null)
                {

                    if (change)
                    {
                        vipType.Text = vipType2.name_ext;
                    }
                    vm.VipCardOpenModel.SelectVIPType = vipType2;
                    if (string.IsNullOrEmpty(vm.VipCardOpenModel.AddVip.VipClass))
                    {
                        vm.VipCardOpenModel.AddVip.VipClass = vipType2.name_ext;
                    }
                }
                else
                {
                    flag = false;
                }
            }
            return flag;
        }

        /// <summary>
        /// Always returns false, so callers can return it directly. It shows the type error, marks
        /// the checks as failed and moves focus to the type box for correction.
        /// </summary>
        private bool VIPType_Error()
        {
            vm.VipCardOpenModel.ShowTypeError = true;
            isCheck = false;
            vipType.Focus();
            vipType.SelectAll();
            return false;
        }

        /// <summary>
        /// An empty name passes. A name whose CommHelper.StrLen value is over 20 shows the too-long
        /// message and takes focus back to the name box.
        /// </summary>
        private bool VerifyName()
        {
            if (!string.IsNullOrEmpty(txtname.Text))
            {
                if (CommHelper.StrLen(txtname.Text) > 20)
                {
                    vm.VipCardOpenModel.NameError = Controls.Properties.Lang.tip_name_too_long_re_enter;
                    txtname.Focus();
                    isCheck = false;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Fails only when both password boxes have text and the two differ. It then shows the
        /// mismatch text, applies the TextBoxBaseStyle_Error style and moves focus to the confirm
        /// box. txtconfirmpwd_TextChanged restores the normal style.
        /// </summary>
        private bool VerifyPwd()
        {
            if (!string.IsNullOrEmpty(txtconfirmpwd?.PasswordText))
            {
                if (!string.IsNullOrEmpty(txtpwd?.PasswordText))
                {
                    if (!txtconfirmpwd.PasswordText.Equals(txtpwd.PasswordText))
                    {
                        vm.VipCardOpenModel.PwdError = Controls.Properties.Lang.tip_two_passwords_inconsistent_re_enter;
                        txtconfirmpwd.Style = Application.Current.Resources["TextBoxBaseStyle_Error"] as Style;
                        isCheck = false;
                        txtconfirmpwd.Focus();
                        txtconfirmpwd.SelectAll();
                        return false;
                    }
                }
            }

            return true;
        }

        private bool CheckFocus()
        {
            // The checks short-circuit in order (phone, type, password, name), so only the first
            // failing field takes focus.
            if (VerifyTel())
            {
                if (VerifyVIPType())
                {
                    if (VerifyPwd() && VerifyName())
                    {
                        return true;

                    }
                }
                else
                {
                    VIPType_Error();
                }
            }
            return false;
        }

        /// <summary>
        /// 查询信息回调事件
        /// </summary>
        /// <param name="msgType"></param>
        private void QueryTextErrMsg(string msgType)
        {
            // Handles the string messages the view model sends through QueryMsg. "showData" moves
            // focus to the type box after a lookup. "complete" hides all keyboard UI and markers.
            // "err" copies QueryTxtErr into PhontError and returns focus to the phone box. Any
            // other value is ignored.
            if (msgType == "showData")
            {
                vipType.Focus();
                vipType.SelectAll();
            }
            else if (msgType == "complete")
            {
                // SwitchKey(false) toggles and repositions first. The lines after it then force
                // the keyboard off and the scroll area to the top with auto height, whatever the
                // toggle chose.
                SwitchKey(false);

                spkeyboard.Visibility = Visibility.Hidden;
                impwd.Visibility = Visibility.Hidden;
                imconfirmpwd.Visibility = Visibility.Hidden;
                imtel.Visibility = Visibility.Hidden;
                imname.Visibility = Visibility.Hidden;
                imviptype.Visibility = Visibility.Hidden;

                vm.VipCardOpenModel.ShowKeyboard = false;
                scroll.ScrollToTop();
                scroll.Height = double.NaN;
                this.Focus();
            }
            else if (msgType == "err")
            {
                vm.VipCardOpenModel.PhontError = vm?.VipCardOpenModel?.QueryTxtErr;
                txttel.Focus();
                txttel.SelectAll();
            }
        }


        /// <summary>
        /// Puts the form back into anonymous mode: shows the anonymous banner, clears class, name
        /// and both passwords in AddVip, and clears IsOldVip.
        /// </summary>
        private void ClearTelTxt()
        {

            vm.VipCardOpenModel.ShowTxtMsg = true;
            vm.VipCardOpenModel.RightMsg = Controls.Properties.Lang.label_anonymous_member_opens_card;
            vm.VipCardOpenModel.RightMsg1 = Controls.Properties.Lang.tip_no_need_to_enter_the_membership;
            vm.VipCardOpenModel.AddVip.VipClass = "";
            vm.VipCardOpenModel.AddVip.VipName = "";
            vm.VipCardOpenModel.AddVip.Psw = "";
            vm.VipCardOpenModel.AddVip.ConfirmPsw = "";
            vm.IsAnonymous = true;
            tempTxt = txttel.Text;
            vm.IsOldVip = false;
        }
        #endregion

        #region 选择会员类型 生日(键盘日历)
        private void vipBirthday_GotFocus(object sender, RoutedEventArgs e)
        {
            // While the birthday box has focus, its right padding grows to 170, and
            // vipBirthday_LostFocus sets it back to 0.
            vipBirthday.Padding = new Thickness(20, 15, 170, 15);


            // Checks the phone, type, password and name in that order. A failed type here only
            // blocks the focus event and does not call VIPType_Error.
            if (!vm.VipCardOpenModel.IsComplete)
            {
                if (!VerifyTel())
                {
                    vm.VipCardOpenModel.AddVip.VipClass = "";
                    e.Handled = true;
                }
                else if (!VerifyVIPType())
                {
                    e.Handled = true;
                }
                else if (!VerifyPwd())
                {
                    e.Handled = true;
                }
                else if (!VerifyName())
                {
                    e.Handled = true;
                }
            }

            SetLocation();
        }

        private void vipBirthday_LostFocus(object sender, RoutedEventArgs e)
        {
            vipBirthday.Padding = new Thickness(20, 15, 0, 15);
        }

        private void vipBirthday_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Any typed character except Enter ("\r") opens the birthday picker and toggles the
            // keyboard, so the date is chosen rather than typed. Enter falls through to the
            // quick-key Enter action.
            if (e.Text != "\r")
            {
                SwitchKey(false);
                vm.SelectBirthdayCmd.Execute();
            }
        }

        private void vipBirthday_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking the birthday box always shows the keyboard area.
            SwitchKey(true);
        }
        #endregion

        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            // Sets the scroll height to 480 when the model says the keyboard is shown, and to auto
            // height otherwise.
            if (vm != null && vm.VipCardOpenModel.ShowKeyboard)
            {
                scroll.Height = 480;
            }
            else
            {
                scroll.Height = double.NaN;
            }
        }

        private void vipType_More(object sender, RoutedEventArgs e)
        {
            // Opens the member type list, but only after Loaded has set vm.
            if (vm != null)
            {
                vm?.SelectTypeCommand?.Execute();
            }
        }

        private void vipBirthday_More(object sender, RoutedEventArgs e)
        {
            // Opens the birthday picker, but only after Loaded has set vm.
            if (vm != null)
            {
                vm?.SelectBirthdayCmd?.Execute();
            }
        }

        private void txtname_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Editing the name hides the too-long message set by VerifyName.
            if (!string.IsNullOrEmpty(vm.VipCardOpenModel.NameError))
            {
                vm.VipCardOpenModel.NameError = null;
            }
        }

        private void txtconfirmpwd_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any edit of the confirm box clears the password error and removes the error style
            // applied by VerifyPwd.
            vm.VipCardOpenModel.ShowPwdError = false;
            txtconfirmpwd.Style = Application.Current.Resources["TextBoxBaseStyle"] as Style;
        }
    }

}
