/*
 * Code-behind for the recharge dialog: it routes keyboard input, detects scanner input, moves
 * focus between the member query box, the recharge amount box and the gift amount box, and keeps
 * the balance previews and the Enter button text in line with what is typed. Every previewed key
 * goes to a ScanCodesHelper built with ScanSuccess as its callback, and ScanSuccess forwards keys
 * that are not letters or digits to QuickKeyManager, where AddKeyAction registers this view's
 * actions. UserControl_Loaded takes the view model from DataContext, runs Init to load data on a
 * background task and finish on the UI thread, then registers the hotkeys. Enter runs through
 * EnterOperate, then CustomEnterOperate, then PlanEnterOperate. The IsExiting flag, the three
 * previous-text snapshots and _verifyFail are shared across these focus and key handlers.
 */
using K.CashierModule.Helpers;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Controls.Properties;
using K.Controls.Tools;
using K.Core.Common;
using K.Core.Definition;
using K.Core.IniConfig;
using K.Core.Models;
using J.Wpf.Services.Dialogs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// RechargeView.xaml 的交互逻辑
    /// </summary>
    public partial class RechargeView : UserControl
    {
        /// <summary>
        /// Assigned only in UserControl_Loaded, from DataContext, and null until then; handlers
        /// that dereference it without a null check rely on the control having loaded first.
        /// </summary>
        private RechargeViewModel vm;
        /// <summary>
        /// Receives every previewed key. Its IsScan state and buffered characters are read by
        /// EnterOperate and GetQueryString, and Reset clears them.
        /// </summary>
        private readonly ScanCodesHelper _scanCodesHelper;
        /// <summary>
        /// Set true by F10, the close hotkey, the close button, any text change in the box wired to
        /// txt_TextChanged and clicks on the member box. It is set false only when the recharge box
        /// gains focus. rechargeTextbox_LostFocus skips the zero-amount prompt while it is true, so
        /// leaving the box to close or switch does not raise that dialog.
        /// </summary>
        public bool IsExiting;

        public RechargeView()
        {
            // The helper is built before InitializeComponent so that it already exists when the
            // XAML-wired key handlers can first run.
            _scanCodesHelper = new ScanCodesHelper(ScanSuccess);
            InitializeComponent();
        }

        /// <summary>
        /// Runs before the focused child control sees the key, so a key marked handled here never
        /// reaches the TextBox.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Alt combinations and F10 arrive as Key.System, with the real key in SystemKey, so
            // F10 is only recognised after this mapping.
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (key == Key.Tab)
            {
                // Swallowing Tab keeps keyboard navigation inside the flow that the hotkeys and
                // Enter handling control.
                e.Handled = true;
            }

            if (key == Key.F10)
            {
                IsExiting = true;
                e.Handled = true;
            }

            // Every key, handled or not, is passed on, so the helper still sees Tab, F10 and
            // Return.
            _scanCodesHelper.AnalysisKey(key);

            // Return is marked handled only after the helper has seen it, so the helper can treat
            // it as the end of a scan while the focused TextBox ignores it.
            if (key == Key.Return)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Callback from the scan helper. Letters and digits count as ordinary typing and stop
        /// here, and every other key becomes a hotkey request to QuickKeyManager under this view's
        /// type.
        /// </summary>
        private void ScanSuccess(Key key)
        {
            // Backspace in the gift box when it holds a single character resets the helper,
            // because that box is about to become empty. For example, with "5" the reset happens,
            // and with "12" it does not.
            if (key == Key.Back && givingTextbox.IsKeyboardFocusWithin)
            {
                if (givingTextbox.Text.Length == 1)
                {
                    _scanCodesHelper.Reset();
                }
            }

            if (key.IsLetterOrDigit())
            {
                return;
            }

            // 正在刷新会显示会员信息中显示，正在查询会有一个弹窗的正在查询，再重刷会弹出另外一个弹窗。
            if ((vm?.DataModel?.ShowLoading == Visibility.Visible || vm?.ShowLoadingVis == Visibility.Visible))
            {
                return;
            }

            // The key is passed as its enum integer value together with this view's type;
            // AddKeyAction registers its actions with the same manager.
            QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(key));
        }

        /// <summary>
        /// Snapshots of the member box, the recharge box and the gift box, taken after an Enter
        /// whose input result was neither 1 nor 2. EnterOperate writes one of them back into the
        /// focused box when a later Enter returns 1 or 2 or is rejected.
        /// </summary>
        private string _preVipCode = "";
        private string _preRechargeCode = "";
        private string _preGivingCode = "";
        /// <summary>
        /// Starts true. It becomes false when the zero-amount prompt in rechargeTextbox_LostFocus
        /// returns No, and while it is false givingTextbox_GotFocus sends focus back to the
        /// recharge box.
        /// </summary>
        private bool _verifyFail = true;

        /// <summary>
        /// Registers the hotkey actions with QuickKeyManager. The close, check, select-text, down,
        /// up and read-card actions dereference vm without a null check, so this must run after vm
        /// is set, as UserControl_Loaded does.
        /// </summary>
        private void AddKeyAction()
        {
            // The flag is set before closing so that any focus loss the close causes does not
            // raise the zero-amount prompt.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargeView_Close, () =>
            {
                IsExiting = true;

                vm.Close(false);
            });
            // Goes to custom mode only when the model is already in recharge mode and the custom
            // section is shown; in every other case it runs the plan path through
            // btn_Recharge_Click. It does nothing without IsRechargeListOperator.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargeView_Check, () =>
            {
                if (!vm.DataModel.IsRechargeListOperator)
                {
                    return;
                }

                if (vm.DataModel.IsRecharge && vm.DataModel.ShowCustom)
                {
                    btn_CustomRecharge_Click(null, null);
                }
                else
                {
                    btn_Recharge_Click(null, null);
                }
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargeView_OkOperate, EnterOperate);
            // Replays a click on the member box with null arguments, which the click handler
            // accepts because it tests e for null. Focus and selection are then queued at
            // ContextIdle so they run after what the click started, and they are skipped in custom
            // mode.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargeView_SelectTxt, () =>
            {
                if (!vm.DataModel.IsRechargeListOperator)
                {
                    return;
                }
                txtVipQuery_MouseLeftButtonDown(null, null);
                //更新文本框焦点，选中文本
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    if (!btn_CustomRecharge.IsChecked.Value)
                    {
                        txtVipQuery.Focus();
                        txtVipQuery.SelectAll();
                    }

                }), DispatcherPriority.ContextIdle, null);
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargeView_ShowDetail, ShowDetailOperate);
            // In recharge mode, sets hotOperate to "down" before executing UpDownItemCmd, and only
            // when the plan list has items. Focus is then queued back to the member box with its
            // text selected, even when the list is empty.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargeView_Down, () =>
            {
                if (vm.DataModel.IsRecharge)
                {
                    if (vm.DataModel.PlanList?.Count > 0)
                    {
                        vm.hotOperate = "down";
                        vm.UpDownItemCmd.Execute();
                    }
                    //更新文本框焦点，选中文本
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        txtVipQuery.Focus();
                        txtVipQuery.SelectAll();
                    }), DispatcherPriority.ContextIdle, null);
                }
            });
            // Same as the down action but with "up"; outside recharge mode it does nothing.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargeView_Up, () =>
            {
                if (vm.DataModel.IsRecharge)
                {
                    if (vm.DataModel.PlanList?.Count > 0 && vm.DataModel.IsRecharge)
                    {
                        vm.hotOperate = "up";
                        vm.UpDownItemCmd.Execute();
                    }
                    //更新文本框焦点，选中文本
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        txtVipQuery.Focus();
                        txtVipQuery.SelectAll();
                    }), DispatcherPriority.ContextIdle, null);
                }
            });
            // The gift box gets focus only while there is no recharge amount error, so this hotkey
            // cannot move past an invalid amount.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargeView_SetFocusGiving, () =>
            {
                if (string.IsNullOrEmpty(vm?.DataModel?.RechargeMoney_Error))
                {
                    givingTextbox.Focus();
                    givingTextbox.SelectAll();
                }
            });
            // Goes through btnReadCard_Click, so the back-change and ShowReadCard checks still
            // apply.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargeView_ReadCard, () =>
            {
                btnReadCard_Click(null, null);
            });
            // Runs only when the negative option is shown, and a null vm counts as not shown. It
            // flips NegativeRadioBtnCheck itself and then calls ToggleButton_Click to restyle the
            // fields and reconfirm.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RechargeView_Negative, () =>
            {
                if (vm?.DataModel.ShowNegativeRadioBtn ?? false)
                {
                    vm.DataModel.NegativeRadioBtnCheck = !vm.DataModel.NegativeRadioBtnCheck;
                    ToggleButton_Click(null, null);
                }
            });
        }

        /// <summary>
        /// grid.Apply runs first. Nothing else happens unless DataContext is a RechargeViewModel:
        /// the model is stored, AfterPay and UpdateLeftList are subscribed, the list layout is
        /// updated before Init, and then the hotkeys are registered.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            grid.Apply();
            if (DataContext is RechargeViewModel model)
            {
                vm = model;

                vm.OnAfterPay += AfterPay;
                vm.OnUpdateLeftList += UpdateLeftList;

                gridList.UpdateLayout();
                Init();

                // In the back-change state the member box is made read-only, so GetQueryString and
                // ResetQueryString use the scan buffer path instead of the box text.
                if (model?.DataModel?.IsBackChange == true)
                {
                    txtVipQuery.IsReadOnly = true;
                }

                AddKeyAction();
                // With continuous card reading on and no member code yet, a card read starts as
                // soon as the view loads.
                if (GlobalClass.IsContinueReadCard)
                {
                    if (string.IsNullOrEmpty(model?.DataModel?.VipCode))
                    {
                        ReadCard();
                    }
                }
                // Card reading follows GlobalClass.HasCard, except in the back-change state, which
                // always hides it.
                vm.DataModel.ShowReadCard = GlobalClass.HasCard;
                if (model?.DataModel?.IsBackChange == true)
                {
                    vm.DataModel.ShowReadCard = false;
                }
            }
        }

        /// <summary>
        /// Runs when the view model raises OnAfterPay and reloads data and focus through Init.
        /// </summary>
        private void AfterPay()
        {
            Init();
        }

        /// <summary>
        /// Resets the list to page 1 and copies TitleList into the TextBlocks found under
        /// gridTitle, in the order they are found: TitleList[i] goes to the i-th TextBlock. There
        /// must be at least as many TextBlocks as titles.
        /// </summary>
        private void UpdateLeftList()
        {
            vm.DataModel.CurrentListPage = 1;
            List<TextBlock> lstTitleTb = gridTitle.FindVisualChildren<TextBlock>()?.ToList();
            // When TitleList or DataModel is null, i < null is false, so the loop body never runs.
            for (int i = 0; i < vm.DataModel?.TitleList?.Count; i++)
            {
                lstTitleTb[i].Text = vm.DataModel?.TitleList[i];
            }
        }

        /// <summary>
        /// Returns at once while vm is null, which is the case before Loaded. Otherwise it shows
        /// the initial loading indicator and runs LoadData on a thread-pool task.
        /// </summary>
        private void Init()
        {
            if (vm == null)
            {
                return;
            }

            vm.DataModel.ShowInitLoading = Visibility.Visible;

            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                vm.LoadData(this);
                // Dispatcher.Invoke brings the rest back to the UI thread, because the following
                // lines touch controls, which a background thread may not do.
                this.Dispatcher.Invoke(new Action(() =>
                {
                    // The plan path selects recharge mode, focuses the member box, hides the
                    // loading indicator and fills the column titles. The custom path only calls
                    // btn_CustomRecharge_Click and leaves ShowInitLoading as it is.
                    if (!vm.DataModel.Is_custom_tab)
                    {
                        btn_Recharge_Click(null, null);

                        txtVipQuery.Focusable = true;
                        txtVipQuery.Focus();
                        vm.DataModel.ShowInitLoading = Visibility.Hidden;
                        List<TextBlock> lstTitleTb = gridTitle.FindVisualChildren<TextBlock>()?.ToList();
                        for (int i = 0; i < vm.DataModel?.TitleList?.Count; i++)
                        {
                            lstTitleTb[i].Text = vm.DataModel?.TitleList[i];
                        }

                        // When a member is required and the member box is still blank, the query
                        // page opens straight away.
                        if (GlobalClass.Is_Recharge_Must_Vip && string.IsNullOrWhiteSpace(txtVipQuery.Text))
                        {
                            // 退充状态，开启必输会员不会弹查询会员弹窗，退充没有查询功能
                            if (vm?.DataModel?.IsBackChange == false)
                            {
                                vm.ShowQueryPage(false);
                            }
                        }
                    }
                    else
                    {
                        btn_CustomRecharge_Click(null, null);
                    }
                }));
            });
        }

        /// <summary>
        /// Close button. With a card reader configured it calls cardService.BreakOperate instead of
        /// closing directly.
        /// </summary>
        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            IsExiting = true;
            if (GlobalClass.HasCard)
            {
                vm.cardService.BreakOperate();
            }
            else
            {
                vm.Close(false);
            }
        }

        /// <summary>
        /// In custom mode, a ShowVipInfo other than 0 moves focus to the recharge box and 0 opens
        /// the query page; a null vm or model makes the comparison true and takes the focus branch.
        /// In plan mode it opens the details of CurrentPlan, but only when details are shown and
        /// the operator flag is set.
        /// </summary>
        private void ShowDetailOperate()
        {
            if (btn_CustomRecharge.IsChecked.Value)
            {
                if (vm?.DataModel?.ShowVipInfo != 0)
                {
                    rechargeTextbox.Focus();
                    rechargeTextbox.SelectAll();
                }
                else
                {
                    vm.ShowQueryPage(false);
                }
            }
            else
            {
                if (!vm.DataModel.IsRechargeListOperator)
                {
                    return;
                }

                if (vm.DataModel.ShowDetails)
                {
                    vm.DetailCommand.Execute(vm.DataModel.CurrentPlan);
                }
            }
        }

        /// <summary>
        /// Guarded because vm stays null until Loaded. Every change marks the view as exiting
        /// before the view model is notified.
        /// </summary>
        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            IsExiting = true;
            if (vm != null && vm.DataModel != null)
            {
                vm.VipCodeChanged();
            }
        }

        /// <summary>
        /// The clicked element's DataContext, the row item, is passed to DetailCommand, and focus
        /// then returns to the member box.
        /// </summary>
        private void btnDetail_Click(object sender, RoutedEventArgs e)
        {
            vm?.DetailCommand.Execute((sender as FrameworkElement).DataContext);
            txtVipQuery.Focus();
        }

        #region 充值

        /// <summary>
        /// Switches to plan recharge. Hotkeys and Init call it with null arguments, so it must not
        /// use sender or e.
        /// </summary>
        private void btn_Recharge_Click(object sender, RoutedEventArgs e)
        {
            if (!vm.DataModel.IsRechargeListOperator)
            {
                return;
            }

            // Back-change mode shows no prompt text.
            vm.DataModel.Msg = vm.DataModel.IsBackChange ? "" : Lang.tip_input_charge_vip;
            vm.DataModel.IsRecharge = true;
            vm.DataModel.RechargeType = "0";

            txtVipQuery.Focus();
            txtVipQuery.SelectAll();

            // While the negative toggle is checked, the amount boxes and balance texts are put
            // back to the base style and brush.
            if (btn_Negative.IsChecked.Value)
            {
                rechargeTextbox.Style = (Style)Application.Current.Resources["V2TextBoxBaseStyle"];
                givingTextbox.Style = (Style)Application.Current.Resources["V2TextBoxBaseStyle"];
                textBalance.Foreground = (System.Windows.Media.Brush)Application.Current.Resources["FF3BD23_FA8233_ED7C32_FA8233_Brush"];
                textRechargeBalance.Foreground = (System.Windows.Media.Brush)Application.Current.Resources["FF3BD23_FA8233_ED7C32_FA8233_Brush"];
                textGiftBalance.Foreground = (System.Windows.Media.Brush)Application.Current.Resources["FF3BD23_FA8233_ED7C32_FA8233_Brush"];
                textCoupon.Foreground = (System.Windows.Media.Brush)Application.Current.Resources["FF3BD23_FA8233_ED7C32_FA8233_Brush"];
            }

            // Outside back-change it selects the first plan. With no plans it refreshes the loaded
            // member by VipNo instead, so the member details still update.
            if (vm?.DataModel?.IsBackChange == false)
            {
                vm.SwitchRechargeType("plan");
                if (vm.DataModel.PlanList?.Count > 0)
                {
                    vm.SelectPlan(vm.DataModel.PlanList?.FirstOrDefault());
                }
                else
                {
                    if (vm.DataModel?.Vip != null)
                    {
                        if (!string.IsNullOrEmpty(vm.DataModel?.Vip.VipNo))
                        {
                            vm.RefreshVIPInfo(vm.DataModel.Vip.VipNo, true, true, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Switches to custom-amount recharge. It does nothing without the operator flag or in the
        /// back-change state, and clears the amounts, the error and the border before switching the
        /// view model to "custom".
        /// </summary>
        private void btn_CustomRecharge_Click(object sender, RoutedEventArgs e)
        {
            if (!vm.DataModel.IsRechargeListOperator)
            {
                return;
            }

            if (vm.DataModel.IsBackChange)
            {
                return;
            }

            vm.DataModel.ShowTip = false;
            vm.DataModel.Msg = Lang.tip_input_charge_amt_vip;
            vm.DataModel.IsCustomRecharge = true;
            vm.DataModel.RechargeMoney = null;
            vm.DataModel.RechargeMoney_Error = null;
            vm.DataModel.GivingMoney = null;
            vm.DataModel.RechargeBorderBrush = Application.Current.Resources["FFFFFFF20_D4D5DA_Brush"].ToString();
            vm.DataModel.ShowPlanMsg = Visibility.Collapsed;
            vm.DataModel.RechargeType = "1";
            vm.SwitchRechargeType("custom");

            if (vm.DataModel?.Vip != null)
            {
                if (!string.IsNullOrEmpty(vm.DataModel?.Vip.VipNo))
                {
                    vm.RefreshVIPInfo(vm.DataModel.Vip.VipNo, false, false, false);
                }
            }

            // With a member number loaded and ShowVipInfo equal to 0, focus goes to the recharge
            // box and the method stops there.
            if (!string.IsNullOrEmpty(vm.DataModel?.Vip?.VipNo) && vm.DataModel.ShowVipInfo == 0)
            {
                rechargeTextbox.Focus();
                rechargeTextbox.SelectAll();
                return;
            }

            // Otherwise the query page opens. If IsRecharge is still true afterwards,
            // btn_Recharge_Click runs and switches the view model back to "plan".
            vm.ShowQueryPage(true);
            if (vm.DataModel.IsRecharge)
            {
                btn_Recharge_Click(null, null);
            }
        }

        #endregion 充值

        #region 自定义金额充值

        /// <summary>
        /// Recomputes the previews on every keystroke in the recharge box. The gift amount is read
        /// from givingTextbox here, not from the model.
        /// </summary>
        private void rechargeTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            string rechargeStr = rechargeTextbox.Text;
            // GetMoney maps empty or unparsable text to 0, so "" and "abc" both count as no
            // amount.
            double rechargeMoney = GetMoney(rechargeStr);
            double givingMoney = GetMoney(givingTextbox.Text);
            double total = givingMoney + rechargeMoney;

            // Only a positive amount in custom mode counts as a real entry: it clears any error,
            // resets the border and decides whether the plan message shows, which is hidden only
            // when the negative option is both shown and chosen.
            if (btn_CustomRecharge.IsChecked == true && rechargeMoney > 0)
            {
                if (!string.IsNullOrEmpty(vm.DataModel.RechargeMoney_Error))
                {
                    vm.DataModel.RechargeMoney_Error = null;
                }
                vm.DataModel.RechargeBorderBrush = Application.Current.Resources["FFFFFFF20_D4D5DA_Brush"].ToString();

                if (vm?.DataModel?.ShowNegativeRadioBtn == true)
                {
                    if (vm?.DataModel?.NegativeRadioBtnCheck == true)
                    {
                        vm.DataModel.ShowPlanMsg = Visibility.Collapsed;
                    }
                    else
                    {
                        vm.DataModel.ShowPlanMsg = Visibility.Visible;
                    }
                }
                else
                {
                    vm.DataModel.ShowPlanMsg = Visibility.Visible;
                }

                if (!string.IsNullOrEmpty(vm.DataModel?.Vip?.VipNo))
                {
                    vm.DataModel.EnterEnabled = true;
                    // With shortcuts on, the amount goes into the hotkey caption, for example the
                    // currency symbol, then 100, then " Enter", and the button shows only the
                    // label; with shortcuts off, the amount moves into the button text instead.
                    vm.DataModel.EnterBtnHotkeyText = vm.IsOpenShortKey ? GlobalClass.CurrencySymbol + rechargeStr + " Enter" : "";
                    if (vm.DataModel.NegativeRadioBtnCheck)
                    {
                        vm.DataModel.EnterBtnText = !vm.IsOpenShortKey ? GlobalClass.CurrencySymbol + rechargeStr + " " + Lang.bt_go_to_refund : Lang.bt_go_to_refund;
                    }
                    else
                    {
                        vm.DataModel.EnterBtnText = !vm.IsOpenShortKey ? GlobalClass.CurrencySymbol + rechargeStr + " " + Lang.bt_go_to_recharge : Lang.bt_go_to_recharge;
                    }
                }
                // Previews are signed by the negative flag. Example: recharge "100", gift "20"
                // gives "+120", or "-120" when negative. With Gift_is_add_recharge_amount the
                // recharge preview is also "+120"; otherwise it is "+100" and the gift preview is
                // "+20".
                vm.DataModel.AccountBalanceAdd = !vm.DataModel.NegativeRadioBtnCheck ? "+" + total : "-" + total;
                if (vm.DataModel.Gift_is_add_recharge_amount)
                {
                    vm.DataModel.RechargeBalanceAdd = !vm.DataModel.NegativeRadioBtnCheck ? "+" + total : "-" + total;
                }
                else
                {
                    vm.DataModel.RechargeBalanceAdd = !vm.DataModel.NegativeRadioBtnCheck ? "+" + rechargeMoney : "-" + rechargeMoney;
                    vm.DataModel.GiftBalanceAdd = !vm.DataModel.NegativeRadioBtnCheck ? "+" + givingMoney : "-" + givingMoney;
                }
            }
            else
            {
                // A zero, negative or non-custom amount disables Enter. The account preview still
                // shows any positive total: recharge "0" with gift "20" gives "+20".
                if (total <= 0)
                {
                    vm.DataModel.AccountBalanceAdd = "";
                }
                else
                {
                    vm.DataModel.AccountBalanceAdd = !vm.DataModel.NegativeRadioBtnCheck ? "+" + total : "-" + total;
                }
                vm.DataModel.RechargeBalanceAdd = "";
                vm.DataModel.EnterEnabled = false;
                vm.DataModel.EnterBtnHotkeyText = vm.IsOpenShortKey ? "Enter" : "";
                vm.DataModel.EnterBtnText = vm.DataModel.NegativeRadioBtnCheck ? Lang.bt_go_to_refund : Lang.bt_go_to_recharge;
            }
        }

        /// <summary>
        /// Ignored in back-change mode, where no member query may run. Otherwise it reads a card
        /// only while ShowReadCard is on, which Loaded ties to GlobalClass.HasCard.
        /// </summary>
        private void btnReadCard_Click(object sender, RoutedEventArgs e)
        {
            //回退充不执行查询会员操作
            if (vm != null && vm.DataModel.IsBackChange)
            {
                return;
            }

            if (vm.DataModel.ShowReadCard)
            {
                ReadCard();
            }
        }

        /// <summary>
        /// Starts a card read through cardService and handles the callback's dictionary argument.
        /// Only exceptions thrown while Read itself is called are caught here; anything thrown
        /// later inside the callback is outside this try.
        /// </summary>
        private void ReadCard()
        {
            try
            {
                vm.cardService.Read(t =>
                {
                    // The callback body runs through Dispatcher.Invoke, because it reads focus and
                    // writes controls.
                    this.Dispatcher.Invoke(new Action(() =>
                    {
                        // A result that arrives after keyboard focus has left this view's grid is
                        // logged and dropped, so a card read elsewhere does not query a member
                        // here.
                        if (!grid.IsKeyboardFocusWithin)
                        {
                            vm.logger.Info("焦点不在该页面，不查询会员信息");
                            return;
                        }

                        // Nothing happens without a "result" key. A non-blank "amount" is stored
                        // in IC_amount before the result becomes VipCode.
                        if (t != null && t.ContainsKey("result"))
                        {
                            if (t.ContainsKey("amount") && !string.IsNullOrWhiteSpace(t["amount"]))
                            {
                                vm.DataModel.IC_amount = t["amount"];
                            }

                            vm.DataModel.VipCode = t["result"];
                            vm.DataModel.QueryOperator = IniCardConfig.GetCardOperate();
                            // A non-empty "message" is reported through QueryVipError, yet the
                            // member query below still runs.
                            string message = t.ContainsKey("message") ? t["message"] : "";
                            if (!string.IsNullOrEmpty(message))
                            {
                                vm.QueryVipError(message);
                            }
                            vm.QueryVipCommand.Execute();

                            txtVipQuery.SelectAll();
                        }
                    }));
                });
            }
            catch (Exception)
            {
                //读会员失败，不锁定窗口
            }
        }

        /// <summary>
        /// Clears IsExiting so that the next time the box loses focus the zero-amount check runs
        /// again.
        /// </summary>
        private void rechargeTextbox_GotFocus(object sender, RoutedEventArgs e)
        {
            IsExiting = false;
        }



        /// <summary>
        /// Checks run only in custom mode with the custom section shown.
        /// </summary>
        private void rechargeTextbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (btn_CustomRecharge.IsChecked.Value && vm.DataModel.ShowCustom)
            {
                // The prompt appears only when the view is not exiting, the amount need not be
                // above zero, the parsed amount is 0 or less (an empty box counts as 0), and focus
                // did not go to the member box.
                if (IsExiting == false && vm.DataModel.Recharge_amount_than_zero == false && GetMoney(vm.DataModel?.RechargeMoney) <= 0 && !txtVipQuery.IsKeyboardFocused)
                {
                    ShowMessageParam messageParam = new ShowMessageParam(Lang.label_tips, Lang.tip_recharge_amount_is0_continue, Lang.bt_confirm_modification, Lang.bt_cancel_operation, QuickKey.NewEnter(), QuickKey.NewEsc(), false, false);
                    // The dialog's Result is read here, so this handler waits for the answer. No
                    // clears _verifyFail so that the gift box sends focus back; any other answer
                    // sets the amount to "0" and confirms it.
                    if (vm.ShowMessage(messageParam).Result == ButtonResult.No)
                    {
                        _verifyFail = false;
                        return;
                    }
                    else
                    {
                        vm.DataModel.RechargeMoney = "0";
                        vm.RequestConfirmCustom();
                        _verifyFail = true;
                        return;
                    }
                }

                // If focus moved to the member box, the usual check on leaving is skipped.
                if (txtVipQuery.IsKeyboardFocused)
                {
                    // Moving to the member box skips the usual check but keeps _verifyFail true.
                    _verifyFail = true;
                    return;
                }

                // A valid amount is confirmed each time the box is left.
                if (VerifyRechargeMoney())
                {
                    vm.RequestConfirmCustom();
                    _verifyFail = true;
                }
            }
        }

        /// <summary>
        /// In custom mode, entering the gift box validates the recharge amount again before the
        /// user can type a gift.
        /// </summary>
        private void givingTextbox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (btn_CustomRecharge.IsChecked.Value)
            {
                //  改变充值金额及赠送金额时校验充值金额
                double rechargeMoney = GetMoney(vm?.DataModel?.RechargeMoney);
                double giveMoney = GetMoney(vm.DataModel?.GivingMoney);
                double total = rechargeMoney + giveMoney;
                // With a valid amount and no earlier No on the zero prompt, Enter is enabled when
                // the total is positive and ShowVipInfo is 0, and the captions use the model's
                // RechargeMoney.
                if (VerifyRechargeMoney() && _verifyFail)
                {
                    _verifyFail = true;
                    if (total > 0 && vm.DataModel.ShowVipInfo == 0)
                    {
                        vm.DataModel.EnterEnabled = true;
                        vm.DataModel.EnterBtnHotkeyText = vm.IsOpenShortKey ? GlobalClass.CurrencySymbol + vm?.DataModel?.RechargeMoney + " Enter" : "";
                        if (vm.DataModel.NegativeRadioBtnCheck)
                        {
                            vm.DataModel.EnterBtnText = !vm.IsOpenShortKey ? GlobalClass.CurrencySymbol + vm?.DataModel?.RechargeMoney + " " + Lang.bt_go_to_refund : Lang.bt_go_to_refund;
                        }
                        else
                        {
                            vm.DataModel.EnterBtnText = !vm.IsOpenShortKey ? GlobalClass.CurrencySymbol + vm?.DataModel?.RechargeMoney + " " + Lang.bt_go_to_recharge : Lang.bt_go_to_recharge;
                        }
                    }
                }
                else
                {
                    // Focus is returned to the recharge box through a queued call, so it takes
                    // effect after this GotFocus has finished.
                    SetRechargeMoneyFocus();
                }
            }
        }

        /// <summary>
        /// Leaving the gift box confirms the custom amount only when the recharge amount is valid,
        /// custom mode is on and the custom section is shown.
        /// </summary>
        private void givingTextbox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (VerifyRechargeMoney())
            {
                if (btn_CustomRecharge.IsChecked.Value && vm.DataModel.ShowCustom)
                {
                    //  改变充值金额及赠送金额时校验充值金额
                    if (VerifyRechargeMoney())
                    {
                        vm.RequestConfirmCustom();
                    }
                }
            }
        }

        /// <summary>
        /// Counterpart of rechargeTextbox_TextChanged, but it takes the recharge amount from the
        /// model instead of the recharge box.
        /// </summary>
        private void givingTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            string givingStr = givingTextbox.Text;
            double givingMoney = GetMoney(givingStr);
            // Example: RechargeMoney "100" and gift "30" give AccountBalanceAdd "+130".
            // GiftBalanceAdd becomes "+30" unless the gift is added to the recharge amount, in
            // which case RechargeBalanceAdd becomes "+130" and GiftBalanceAdd keeps its earlier
            // value.
            double rechargeMoney = GetMoney(vm.DataModel.RechargeMoney);
            double total = rechargeMoney + givingMoney;

            if (btn_CustomRecharge.IsChecked == true && givingMoney > 0)
            {
                vm.DataModel.AccountBalanceAdd = !vm.DataModel.NegativeRadioBtnCheck ? "+" + total : "-" + total;
                if (vm.DataModel.Gift_is_add_recharge_amount)
                {
                    vm.DataModel.RechargeBalanceAdd = !vm.DataModel.NegativeRadioBtnCheck ? "+" + total : "-" + total;
                }
                else
                {
                    vm.DataModel.GiftBalanceAdd = !vm.DataModel.NegativeRadioBtnCheck ? "+" + givingMoney : "-" + givingMoney;
                }

                // The gift row is shown only when the preview parses as positive: "+30" parses to
                // 30 and shows it, while "-30" in negative mode stays collapsed.
                if (vm.DataModel.ShowGiftBalance == Visibility.Collapsed && GetMoney(vm.DataModel.GiftBalanceAdd) > 0)
                {
                    vm.DataModel.ShowGiftBalance = Visibility.Visible;
                }
            }
            else
            {
                if (total <= 0)
                {
                    vm.DataModel.AccountBalanceAdd = "";
                }
                else
                {
                    vm.DataModel.AccountBalanceAdd = !vm.DataModel.NegativeRadioBtnCheck ? "+" + total : "-" + total;
                }
                vm.DataModel.GiftBalanceAdd = "";
                vm.DataModel.ShowGiftBalance = Visibility.Collapsed;
            }

            if (vm?.DataModel?.ShowNegativeRadioBtn == true)
            {
                if (vm?.DataModel?.NegativeRadioBtnCheck == true)
                {
                    vm.DataModel.ShowPlanMsg = Visibility.Collapsed;
                }
                else
                {
                    vm.DataModel.ShowPlanMsg = Visibility.Visible;
                }
            }
            else
            {
                vm.DataModel.ShowPlanMsg = Visibility.Visible;
            }

            // Here Enter needs a member and a positive total, so a gift alone can enable it; the
            // recharge box handler requires the recharge amount itself to be positive.
            if (!string.IsNullOrEmpty(vm.DataModel?.Vip?.VipNo) && total > 0)
            {
                vm.DataModel.EnterEnabled = true;
                vm.DataModel.EnterBtnHotkeyText = vm.IsOpenShortKey ? GlobalClass.CurrencySymbol + vm?.DataModel?.RechargeMoney + " Enter" : "";
                if (vm.DataModel.NegativeRadioBtnCheck)
                {
                    vm.DataModel.EnterBtnText = !vm.IsOpenShortKey ? GlobalClass.CurrencySymbol + vm?.DataModel?.RechargeMoney + " " + Lang.bt_go_to_refund : Lang.bt_go_to_refund;
                }
                else
                {
                    vm.DataModel.EnterBtnText = !vm.IsOpenShortKey ? GlobalClass.CurrencySymbol + vm?.DataModel?.RechargeMoney + " " + Lang.bt_go_to_recharge : Lang.bt_go_to_recharge;
                }
            }
            else
            {
                vm.DataModel.EnterEnabled = false;
                vm.DataModel.EnterBtnHotkeyText = vm.IsOpenShortKey ? "Enter" : "";
                vm.DataModel.EnterBtnText = vm.DataModel.NegativeRadioBtnCheck ? Lang.bt_go_to_refund : Lang.bt_go_to_recharge;
            }
        }

        /// <summary>
        /// A checked negative toggle gives the amount boxes the green style and the balance texts
        /// the green brush; unchecked restores the base style and brush. The custom amount is
        /// confirmed again in both cases.
        /// </summary>
        private void ToggleButton_Click(object sender, RoutedEventArgs e)
        {
            if (btn_Negative.IsChecked.Value)//退充
            {
                if (GlobalClass.IsFresh)
                {
                    rechargeTextbox.Style = (Style)Application.Current.Resources["V2TextBoxGreenStyle"];
                    givingTextbox.Style = (Style)Application.Current.Resources["V2TextBoxGreenStyle"];
                    textBalance.Foreground = (System.Windows.Media.Brush)Application.Current.Resources["CommonGreenBrush"];
                    textRechargeBalance.Foreground = (System.Windows.Media.Brush)Application.Current.Resources["CommonGreenBrush"];
                    textGiftBalance.Foreground = (System.Windows.Media.Brush)Application.Current.Resources["CommonGreenBrush"];
                    textCoupon.Foreground = (System.Windows.Media.Brush)Application.Current.Resources["CommonGreenBrush"];
                }
                else
                {
                    rechargeTextbox.Style = (Style)Application.Current.Resources["V2TextBoxGreenStyle"];
                    givingTextbox.Style = (Style)Application.Current.Resources["V2TextBoxGreenStyle"];
                    textBalance.Foreground = (System.Windows.Media.Brush)Application.Current.Resources["CommonGreenBrush"];
                    textRechargeBalance.Foreground = (System.Windows.Media.Brush)Application.Current.Resources["CommonGreenBrush"];
                    textGiftBalance.Foreground = (System.Windows.Media.Brush)Application.Current.Resources["CommonGreenBrush"];
                    textCoupon.Foreground = (System.Windows.Media.Brush)Application.Current.Resources["CommonGreenBrush"];
                }
            }
            else
            {
                rechargeTextbox.Style = (Style)Application.Current.Resources["V2TextBoxBaseStyle"];
                givingTextbox.Style = (Style)Application.Current.Resources["V2TextBoxBaseStyle"];
                textBalance.Foreground = (System.Windows.Media.Brush)Application.Current.Resources["FF3BD23_FA8233_ED7C32_FA8233_Brush"];
                textRechargeBalance.Foreground = (System.Windows.Media.Brush)Application.Current.Resources["FF3BD23_FA8233_ED7C32_FA8233_Brush"];
                textGiftBalance.Foreground = (System.Windows.Media.Brush)Application.Current.Resources["FF3BD23_FA8233_ED7C32_FA8233_Brush"];
                textCoupon.Foreground = (System.Windows.Media.Brush)Application.Current.Resources["FF3BD23_FA8233_ED7C32_FA8233_Brush"];
            }
            // Confirming after the restyle lets the view model recompute with the new direction.
            vm.RechargeCustomConfirm();
        }

        /// <summary>
        /// Main Enter handler, registered as the OkOperate hotkey.
        /// </summary>
        private void EnterOperate()
        {
            // The scan state and the query text must be read before Reset, because GetQueryString
            // may join the helper's buffered characters.
            bool isScan = _scanCodesHelper.IsScan();
            string queryTxt = GetQueryString(isScan);
            string vipCode = _preVipCode;
            string rechargeMoney = _preRechargeCode;
            string givingMoney = _preGivingCode;
            // The helper is cleared on every Enter, so each scan or typed entry is judged on its
            // own.
            _scanCodesHelper.Reset();

            // "1" marks scanned input and "0" typed input for vm.Input.
            string operate = isScan ? "1" : "0";
            // A scan into the recharge box is refused with a message, and the box gets its
            // previous text back.
            if (isScan && rechargeTextbox.IsKeyboardFocusWithin)
            {
                vm.ShowMessage((new ShowMessageParam(Lang.label_tips, Lang.tip_recharge_not_support_scan, Lang.bt_ok, null, false, true)));
                ResetQueryString(rechargeMoney);
                return;
            }
            // Results 1 and 2 roll the focused box back to its snapshot; any other result takes
            // new snapshots of all three boxes.
            int inputResult = vm.Input(queryTxt, operate);
            if (inputResult == 1 || inputResult == 2)
            {
                // The target follows focus: the recharge box gets its previous text, the gift box
                // its previous gift, and the member box its previous code. For result 2 the query
                // text is removed from that code, so a previous "8801" with query "8801" becomes
                // "".
                ResetQueryString(rechargeTextbox.IsKeyboardFocusWithin ? rechargeMoney : !givingTextbox.IsKeyboardFocusWithin ? (inputResult == 2 ? vipCode.Replace(queryTxt, "") : vipCode) : givingMoney);
            }
            else
            {
                _preVipCode = txtVipQuery.Text;
                _preGivingCode = givingTextbox.Text;
                _preRechargeCode = rechargeTextbox.Text;
            }
            // Result 2 only reselects the focused box and stops there.
            if (inputResult == 2)//表示没有会员信息
            {
                HandleTextBoxFocus();
                return;
            }
            // A scan into the gift box that Input answers with 0 is reported as invalid input.
            // Because the gift box holds focus, the ternary picks the previous gift text.
            if (inputResult == 0 && this.givingTextbox.IsKeyboardFocusWithin && isScan)
            {
                vm.ShowMessage((new ShowMessageParam(Lang.label_tips, Lang.tip_input_invalid + "[" + queryTxt + "]", Lang.bt_ok, null, false, true)));
                ResetQueryString(!givingTextbox.IsKeyboardFocusWithin ? vipCode : givingMoney);
                return;
            }

            // CustomEnterOperate can stop the flow to move focus or to hold for a valid amount.
            if (!CustomEnterOperate(inputResult == 1))
            {
                return;
            }

            // Without the operator flag, Enter only repeats the last query.
            if (vm.DataModel.IsRechargeListOperator)
            {
                PlanEnterOperate(isScan, inputResult == 1, queryTxt);
            }
            else
            {
                vm.RepeatQueryCommand.Execute();
            }
        }

        /// <summary>
        /// Finishes Enter in plan or custom flow. isPay is an Input result of 1, which forces Enter
        /// on and pays with the query text.
        /// </summary>
        private void PlanEnterOperate(bool isScan, bool isPay, string queryTxt)
        {
            if (isPay)
            {
                //没有会员信息不允许支付  点击会员支付按钮判断有没有可支付的功能  回车充值
                vm.DataModel.EnterEnabled = true;
                vm.PayCommand.Execute(queryTxt);
            }
            else
            {
                // A loaded member with Enter enabled pays with null, and focus then returns to the
                // member box.
                if (!string.IsNullOrEmpty(vm.DataModel?.Vip?.VipNo) && vm.DataModel.EnterEnabled)
                {
                    //回车充值
                    vm.PayCommand.Execute(null);
                    txtVipQuery.Focus();
                }
                else
                {
                    //有输入信息回车，查询
                    var model = vm.DataModel;
                    if (model == null)
                    {
                        return;
                    }

                    // Otherwise Enter becomes a member query, with QueryOperator "3" for scanned
                    // input and "0" for typed input.
                    model.QueryOperator = isScan ? "3" : "0";
                    //有权限或不是回退充的情况才执行查询
                    if (model.ShowRecharges || !model.IsBackChange)
                    {
                        vm.QueryVipCommand.Execute();
                    }

                    txtVipQuery.SelectAll();
                }
            }
        }

        /// <summary>
        /// Returns whether EnterOperate may go on. Outside custom mode, and when DataModel is null,
        /// it always returns true.
        /// </summary>
        private bool CustomEnterOperate(bool isPay)
        {
            // An invalid recharge amount sends focus back to the recharge box and stops Enter.
            if (btn_CustomRecharge.IsChecked.HasValue && btn_CustomRecharge.IsChecked.Value)
            {
                if (vm.DataModel == null)
                {
                    return true;
                }
                if (!VerifyRechargeMoney())
                {
                    SetRechargeMoneyFocus();
                    return false;
                }

                // Enter in the recharge box moves to the gift box when that box is visible, so the
                // first Enter confirms the amount instead of paying.
                if (rechargeTextbox.IsFocused)
                {
                    if (vm.DataModel?.ShowGivingVis == Visibility.Visible)
                    {
                        givingTextbox.Focus();
                        givingTextbox.SelectAll();
                        return false;
                    }
                }
                // In the gift box, a pay result moves focus to the member box and continues.
                if (givingTextbox.IsFocused)
                {
                    if (isPay)
                    {
                        //充值
                        txtVipQuery.Focus();
                        txtVipQuery.SelectAll();
                        return isPay;
                    }
                    else
                    {
                        string givingStr = givingTextbox.Text;
                        string rechargeStr = rechargeTextbox.Text;
                        double givingMoney = GetMoney(givingStr);
                        double rechargeMoney = GetMoney(rechargeStr);
                        //只有充值金额
                        if (string.IsNullOrEmpty(givingTextbox.Text) && (givingMoney + rechargeMoney) <= 0)
                        {
                            // Typed Enter in the gift box stops only when the gift box is empty
                            // and the total is 0 or less. Example: recharge "0" with gift ""
                            // stops, while gift "0" continues because its text is not empty.
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Chooses the text for vm.Input by focus; when none of the three boxes has focus it
        /// returns "".
        /// </summary>
        private string GetQueryString(bool isScan)
        {
            if (txtVipQuery.IsKeyboardFocusWithin)
            {
                // A read-only member box, as in back-change mode, cannot receive typed text, so
                // the joined scan buffer stands in for it.
                if (!txtVipQuery.IsReadOnly)
                {
                    return txtVipQuery.Text;
                }
                else
                {
                    List<string> keyCharResult = _scanCodesHelper.GetKeyCharResult();
                    return string.Join("", keyCharResult);
                }
            }
            else if (rechargeTextbox.IsKeyboardFocusWithin)
            {
                return rechargeTextbox.Text;
            }
            else if (givingTextbox.IsKeyboardFocusWithin)
            {
                // A scan into the gift box uses the helper's buffered characters rather than the
                // box text.
                if (!isScan)
                {
                    return givingTextbox.Text;
                }
                else
                {
                    List<string> keyCharResult = _scanCodesHelper.GetKeyCharResult();
                    return string.Join("", keyCharResult);
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Fails only when the model amount is unparsable or 0 or less and
        /// Recharge_amount_than_zero is set; a failure also sets the error text and a red border.
        /// Example: "" with the flag off passes, and "-5" with the flag on fails.
        /// </summary>
        private bool VerifyRechargeMoney(bool isShowMessage = false)
        {
            if (!double.TryParse(vm.DataModel?.RechargeMoney, out double money) || money <= 0)
            {
                if (vm.DataModel.Recharge_amount_than_zero)
                {
                    vm.DataModel.RechargeMoney_Error = Lang.tip_recharge_amount_must_be_greater_than0;
                    vm.DataModel.RechargeBorderBrush = Application.Current.Resources["CommonRedBrush"].ToString();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Focus moves through a queued dispatcher call so that it lands after the current focus or
        /// key event has finished.
        /// </summary>
        private void SetRechargeMoneyFocus()
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                rechargeTextbox.Focus();
                rechargeTextbox.SelectAll();
            }));
        }

        /// <summary>
        /// Reselects the text of whichever box holds focus, so the next keystroke replaces it.
        /// </summary>
        private void HandleTextBoxFocus()
        {
            if (txtVipQuery.IsKeyboardFocusWithin)
            {
                txtVipQuery.SelectAll();
                txtVipQuery.Focus();
            }
            if (rechargeTextbox.IsKeyboardFocusWithin)
            {
                rechargeTextbox.SelectAll();
                rechargeTextbox.Focus();
            }
            if (givingTextbox.IsKeyboardFocusWithin)
            {
                givingTextbox.SelectAll();
                givingTextbox.Focus();
            }
        }

        /// <summary>
        /// Writes code into the focused box and selects it; a read-only member box is left alone.
        /// Setting Text raises the box's TextChanged handler, so previews and VipCodeChanged run
        /// again.
        /// </summary>
        private void ResetQueryString(string code)
        {
            if (txtVipQuery.IsKeyboardFocusWithin && !txtVipQuery.IsReadOnly)
            {
                txtVipQuery.Text = code;
                txtVipQuery.SelectAll();
                txtVipQuery.Focus();
            }
            if (rechargeTextbox.IsKeyboardFocusWithin)
            {
                rechargeTextbox.Text = code;
                rechargeTextbox.SelectAll();
                rechargeTextbox.Focus();
            }
            if (givingTextbox.IsKeyboardFocusWithin)
            {
                givingTextbox.Text = code;
                givingTextbox.SelectAll();
                givingTextbox.Focus();
            }
        }

        /// <summary>
        /// Parses with the current culture. On failure TryParse leaves 0 in the out value, so null,
        /// "" and "abc" give 0, "12.5" gives 12.5 and "+30" gives 30.
        /// </summary>
        private double GetMoney(string money)
        {
            _ = double.TryParse(money, out double m);
            return m;
        }

        #endregion 自定义金额充值

        /// <summary>
        /// Clicking the member box opens the member query page. The SelectTxt hotkey also calls it
        /// with null arguments, which pass the Button check.
        /// </summary>
        private void txtVipQuery_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            IsExiting = true;
            //只允许搜索状态下弹出查询框
            if (vm != null && vm.DataModel.IsJump || vm.DataModel.IsBackChange)
            {
                return;
            }

            //点击清空按钮
            if (e != null && e.OriginalSource is Button)
            {
                return;
            }

            // The tip is hidden before the query page opens.
            vm.DataModel.ShowTip = false;
            vm?.ShowQueryVipCommand.Execute();
        }
    }
}
