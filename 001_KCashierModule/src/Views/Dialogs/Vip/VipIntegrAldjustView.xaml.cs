/*
 * Drives the member points adjustment dialog, where the user adds or deducts points with a remark,
 * then confirms, reprints or starts over. On load the view takes its view model from DataContext
 * and registers quick-key actions. OnPreviewKeyDown keeps Up and Down for moving between the two
 * text boxes and passes other keys to QuickKeyManager. The close, confirm, change and toggle
 * actions do nothing while the member query is shown. Verify runs on focus loss and on OK: it caps
 * deductions at the member's balance, writes the signed change into VipInfo and limits the remark,
 * while flag lets the member query skip its refocusing.
 */
using K.CashierModule.ViewModels.Dialogs.Vip;
using K.Core.Definition;
using K.Core.Tools;
using K.Controls.Controls;
using K.Controls.Properties;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace K.CashierModule.Views.Dialogs.Vip
{
    /// <summary>
    /// VipIntegrAldjustView.xaml 的交互逻辑
    /// </summary>
    public partial class VipIntegrAldjustView : UserControl
    {
        /// <summary>
        /// Stays null until Loaded finds a VipIntegrAldjustViewModel in DataContext; the quick-key
        /// actions and click handlers test it before use.
        /// </summary>
        private VipIntegrAldjustViewModel vm = null;
        /// <summary>
        /// When false, Verify still records errors but neither refocuses nor returns false, so
        /// focus may leave the points box; ButtonCommon_Click clears it only while the member query
        /// command runs.
        /// </summary>
        private bool flag = true;

        public VipIntegrAldjustView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Alt combinations arrive as Key.System with the real key in SystemKey; only this
            // resolved key goes to QuickKeyManager, while the Up and Down tests use e.Key.
            Key key = (e.Key == Key.System ? e.SystemKey : e.Key);

            // Up or Down pressed outside the matching text box ends the chain here without
            // reaching the quick keys.
            if (e.Key == Key.Up)
            {
                if (txtremark.IsFocused)
                {
                    txtintegrl.Focus();
                    e.Handled = true;
                }
            }
            else  if (e.Key == Key.Down)
            {
                if (txtintegrl.IsFocused)
                {
                    txtremark.Focus();
                    e.Handled = true;
                }
            }
           else if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key), null))
           {
               e.Handled = true;
           }
            // The base handler runs for every key, handled or not.
            base.OnPreviewKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is VipIntegrAldjustViewModel)
            {
                this.vm = DataContext as VipIntegrAldjustViewModel;
                AutoControl.Apply(grid);
                this.Focusable = true;
                // The member query opens over this dialog; the points box keeps the focus for when
                // it closes, so typed points, Enter, F5 and Esc reach this view.
                this.txtintegrl.Focus();

                // Registration happens on each Loaded event whose DataContext is the view model,
                // after vm is set, since every action reads vm when it fires.
                loadAction();
               
            }
        }

        private void loadAction()
        {
            //关闭
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipIntegrAldjustView_Close, () =>
            {
                if (vm != null && vm.VipIntegrAldjustModel.IsShowQuery == false)
                {
                    vm.CloseCommand.Execute();
                }

            });
            //确认更改
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipIntegrAldjustView_Enter, () =>
            {
                if (vm != null && vm.VipIntegrAldjustModel.IsShowQuery == false)
                {
                    // After a completed adjustment Enter starts a new one; before that it only
                    // steps focus from the points box to the remark box, leaving submission to the
                    // OK key.
                    if (vm.VipIntegrAldjustModel.IsComplete)
                    {
                        btncomplete_Click(null,null);
                    }
                    else
                    {
                        if (!txtremark.IsFocused)
                        {
                            if (this.txtintegrl.IsFocused)
                            {
                                this.txtremark.Focus();
                            }
                        }
                    }
                }

            });

            //确认
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipIntegrAldjustView_Ok, () =>
            {
                if (vm != null && vm.VipIntegrAldjustModel.IsShowQuery == false)
                {
                    if (vm.VipIntegrAldjustModel.IsComplete)
                    {
                        // Once complete, the OK key reprints instead of submitting again.
                        vm.ReprintCommand.Execute();
                    }
                    else
                    {
                        btnok_Click(null, null);
                    }
                }

            });

            //变更会员
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipIntegrAldjustView_Change, () =>
            {
                if (vm != null && vm.VipIntegrAldjustModel.IsShowQuery == false)
                {
                    ButtonCommon_Click(null, null);
                }
            });

            //变更操作
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipIntegrAldjustView_Next, () =>
            {

                if (vm != null && vm.VipIntegrAldjustModel.IsShowQuery == false)
                {
                    // Flips between add and deduct; CheckRadioButton is then called so the view
                    // model sees the toggled state.
                    if (rbadd.IsChecked.Value)
                    {
                        this.rbsub.IsChecked = true;
                    }
                    else
                    {
                        this.rbadd.IsChecked = true;
                    }

                    vm.CheckRadioButton();
                }

            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipIntegrAldjustView_SystemKey, () =>
            {

                // Runs only when the system-key button's Visibility equals this view's own, so a
                // hidden or collapsed button blocks the shortcut while the view is visible.
                if (vm != null && btnsystemkey.Visibility == this.Visibility)
                {
                    vm?.ShowSystemKeyCmd.Execute();
                }

            });
        }

        private void txtintegrl_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Handling PreviewLostKeyboardFocus cancels the focus change in WPF, so invalid input
            // keeps the cursor where Verify put it.
            if (!Verify())
                e.Handled = true;

        }

        private void txtintegrl_TextChanged(object sender, TextChangedEventArgs e)
        {
            // OK is enabled only for non-empty text with no pending points error. The error is
            // cleared after the button state is set, so the edit after an error leaves OK disabled
            // and the next edit re-enables it.
            if (string.IsNullOrEmpty(txtintegrl.Text))
            {
                btnok.Content = Lang.tip_enter_credits;
                btnok.IsEnabled = false;
            }
            else
            {
                if (!string.IsNullOrEmpty(vm.VipIntegrAldjustModel.InputIntegral_Error))
                {
                    btnok.Content = Lang.tip_enter_credits;
                    btnok.IsEnabled = false;
                }
                else
                {
                    if (rbadd.IsChecked.Value)
                    {
                        btnok.Content = Lang.bt_ok;
                    }
                    else
                    {
                        btnok.Content = Lang.bt_ok;
                    }
                    btnok.IsEnabled = true;
                }
            }

            if (!string.IsNullOrEmpty(vm.VipIntegrAldjustModel.InputIntegral_Error))
            {
                vm.VipIntegrAldjustModel.InputIntegral_Error = "";
            }

        }

        private void txtremark_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Blocks typed characters once the bound remark, as measured by CommHelper.StrLen, is
            // already over 50; the check uses the current value, not the incoming text.
            if (!string.IsNullOrEmpty(vm.VipIntegrAldjustModel.InputRemarks))
            {
                if (CommHelper.StrLen(vm.VipIntegrAldjustModel.InputRemarks) > 50)
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Empty or unparseable points pass without setting ChangeIntegral. Example: balance "120",
        /// deduct, input 150 sets the maximum-deduction error naming 120 and returns false; add
        /// with 30 sets ChangeIntegral to "+30".
        /// </summary>
        bool Verify()
        {
            decimal integrl;
            if (!string.IsNullOrEmpty(txtintegrl.Text))
            {
                if (decimal.TryParse(txtintegrl.Text, out integrl))
                {
                    decimal _integrl;

                    if (rbsub.IsChecked.Value)
                    {
                        // If the member's balance cannot be parsed, no cap applies.
                        if (decimal.TryParse(vm?.VipIntegrAldjustModel.VipInfo.Integral, out _integrl))
                        {
                            if (integrl > _integrl)
                            {
                                vm.VipIntegrAldjustModel.InputIntegral_Error = string.Format("{0}{1}{2}", Lang.tip_maximum_deduction1, _integrl, Lang.tip_maximum_deduction2);
                                // With flag false the error stays set but execution continues and
                                // still writes ChangeIntegral.
                                if (flag)
                                {
                                    this.txtintegrl.Focus();
                                    return false;
                                }
                            }
                        }
                    }

                    if (rbadd.IsChecked.Value)
                    {
                        vm.VipIntegrAldjustModel.VipInfo.ChangeIntegral = "+" + integrl.ToString();
                    }
                    else
                    {
                        vm.VipIntegrAldjustModel.VipInfo.ChangeIntegral = "-" + integrl.ToString();
                    }

                }

            }

            // The remark is checked even when the points passed, against the same limit of 50 used
            // while typing.
            if (!string.IsNullOrEmpty(txtremark.Text))
            {
                if (CommHelper.StrLen(txtremark.Text) > 50)
                {
                    vm.VipIntegrAldjustModel.InputRemarks_Error = "备注输入过长，请重新输入";
                    if (flag)
                    {
                        this.txtremark.Focus();
                        return false;
                    }
                }
            }

            return true;
        }

        private void ButtonCommon_Click(object sender, RoutedEventArgs e)
        {
            if (vm != null && vm.VipIntegrAldjustModel.IsShowQuery == false)
            {
                // Clearing flag around the query lets focus leave the points box without Verify
                // pulling it back; QueryTxt is emptied first so the query starts blank.
                flag = false;
                vm.VipIntegrAldjustModel.QueryTxt = string.Empty;
                vm.ShowQueryCommand.Execute();
                flag = true;
                this.txtintegrl.Focus();
            }
        }

        private void btnok_Click(object sender, RoutedEventArgs e)
        {
            // Testing IsEnabled stops the quick key from submitting while the button is disabled;
            // Verify runs again because the points box may not have lost focus yet.
            if (vm != null && btnok.IsEnabled)
            {
                if (Verify())
                {
                    vm.OkCommand.Execute();
                }
            }
        }

        private void btncomplete_Click(object sender, RoutedEventArgs e)
        {
            if (vm != null && btncomplete.IsEnabled)
            {
                // Only a completed adjustment resets: data reload, radio state refresh, the member
                // query reopened through ShowQueryVip(true), and focus back in the points box.
                if (vm.VipIntegrAldjustModel.IsComplete)
                {
                    vm?.LoadData();
                    vm.CheckRadioButton();
                    vm?.ShowQueryVip(true);
                    this.txtintegrl.Focus();
                }
            }
        }

        private void txtvip_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking the member field opens the same member query as the change key.
            ButtonCommon_Click(null, null);
           
        }
    }
}
