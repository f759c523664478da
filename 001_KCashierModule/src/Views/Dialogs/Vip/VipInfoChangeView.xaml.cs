/*
 * Code-behind for a VIP dialog. When it loads, it takes its view model, checks two amount boxes (a
 * recharge-balance amount and a change amount) against the VIP's stored values, and keeps the
 * confirm button and its caption in step with the sum of the two boxes. Key presses go to
 * QuickKeyManager under this view's type, and LoadAction registers the actions those keys run. The
 * handlers share the vm field, which is set only in UserControl_Loaded. Two first-change flags
 * keep each box's first change from raising an error. Enter moves focus from the balance box to
 * the change box and then runs the refund command.
 */
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.ViewModels.Dialogs.Vip;
using K.Core.Common;
using K.Core.Definition;
using K.Controls.Controls;
using K.Controls.Properties;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs.Vip
{
    /// <summary>
    /// VipInfoChangeView.xaml 的交互逻辑
    /// </summary>
    public partial class VipInfoChangeView : UserControl
    {
        /// <summary>
        /// Set only when the DataContext is a VipInfoChangeViewModel at load time; the handlers
        /// that use it assume load has already run.
        /// </summary>
        private VipInfoChangeViewModel vm;
        /// <summary>
        /// Stays true until DataTxtBox's first TextChanged. While it is true, an out-of-range value
        /// neither disables the button nor shows an error, so the initially bound value is not
        /// flagged; isLoad1 does the same for RefundCardMoney.
        /// </summary>
        bool isLoad = true;
        bool isLoad1 = true;
        public VipInfoChangeView()
        {
            InitializeComponent();
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // With Alt held, WPF reports Key.System and puts the real key in SystemKey, so Alt
            // shortcuts resolve to the actual key.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            // The key's enum value goes to the manager with this view's type, which selects the
            // actions LoadAction registered.
            QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(key));

            // Marking F10 handled stops the event from routing any further after its quick-key
            // action has run.
            if (key == Key.F10)
            {
                e.Handled = true;
            }

            base.OnPreviewKeyDown(e);
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var viewmodel = (DataContext as VipInfoChangeViewModel);
            if (viewmodel != null)
            {
                vm = viewmodel;
                AutoControl.Apply(this.grid);
                this.Focusable = true;
                // Starts disabled; only a TextChanged with an in-range value enables it.
                btnOk.IsEnabled = false;
                viewmodel.LoadDataCommand.Execute();
                // The focus choice reads DataModel after LoadDataCommand has run. An editable,
                // non-empty balance box gets focus with its text selected so typing replaces it;
                // otherwise the control itself takes focus so its key handler still sees keys.
                if (viewmodel.DataModel.IsEnableRead && !string.IsNullOrEmpty(viewmodel.DataModel.DataTxtInput))
                {
                    DataTxtBox.Focus();
                    DataTxtBox.SelectAll();
                }
                else
                {
                    this.Focus();
                }
            }
            // Runs even when vm is null; the close and reprint actions guard against that.
            LoadAction();
        }
        #region 事件
        private void DataTxtBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(vm.DataModel.DataTxtInputErr))
            {
                vm.DataModel.DataTxtInputErr = "";
            }
            // Keeps the caret at the end after each change.
            DataTxtBox.SelectionStart = DataTxtBox.Text.Length;
            // Unparsable text counts as 0, so "12.5" and "abc" sum to 12.5.
            decimal sumamt = SumAmt(DataTxtBox.Text, RefundCardMoney.Text);
            decimal decTxt = ConvertDataDecimal(DataTxtBox.Text);
            decimal decdatastr = ConvertDataDecimal(vm.DataModel.Vip.Recharge_balance);
            // When PosVipType is not "1", the caption is currency symbol, sum and return-card
            // label. When it is "1", the only-card label is shown unless Refund_vip is "2" and the
            // refund-card toggle is checked.
            if (GlobalClass.PosVipType != "1")
            {
                vm.DataModel.BtnText = GlobalClass.CurrencySymbol + sumamt.ToString() + " " + Lang.label_return_card + " ";
            }
            else
            {
                vm.DataModel.BtnText = Lang.bt_return_only_card + " ";
                if (vm.DataModel.Vip.Refund_vip == "2" && vm.DataModel.RefundCardVipBtnCheck)
                {
                    vm.DataModel.BtnText = GlobalClass.CurrencySymbol + sumamt.ToString() + " " + Lang.label_return_card + " ";

                }
            }

            // Inclusive range from 0 to the recharge balance. With a balance of "50.00", typing 60
            // disables the button and shows an error quoting 【50.00】, once the first change has
            // passed.
            if (decTxt >= 0 && decTxt <= decdatastr)
            {
                btnOk.IsEnabled = true; isLoad = false;
            }
            else
            {
                if (!isLoad)
                {
                    btnOk.IsEnabled = false;
                    vm.DataModel.DataTxtInputErr = Lang.tip_refund_amount_cannot_be_greater + "【" + decdatastr.ToString() + "】";
                }
                isLoad = false;
            }
        }
        /// <summary>
        /// Mirrors DataTxtBox_TextChanged for the change amount, using E_Change as the limit,
        /// QueryTxtInputErr for the message and isLoad1 as the flag.
        /// </summary>
        private void RefundCardMoney_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(vm.DataModel.QueryTxtInputErr))
            {
                vm.DataModel.QueryTxtInputErr = "";
            }
            RefundCardMoney.SelectionStart = RefundCardMoney.Text.Length;
            decimal sumamt = SumAmt(DataTxtBox.Text, RefundCardMoney.Text);
            decimal decTxt = ConvertDataDecimal(RefundCardMoney.Text);
            decimal decdatastr = ConvertDataDecimal(vm.DataModel.Vip.E_Change);
            if (GlobalClass.PosVipType != "1")
            {
                vm.DataModel.BtnText = GlobalClass.CurrencySymbol + sumamt.ToString() + " " + Lang.label_return_card + " ";
            }
            else
            {
                vm.DataModel.BtnText = Lang.bt_return_only_card + " ";
                if (vm.DataModel.Vip.Refund_vip == "2" && vm.DataModel.RefundCardVipBtnCheck)
                {
                    vm.DataModel.BtnText = GlobalClass.CurrencySymbol + sumamt.ToString() + " " + Lang.label_return_card + " ";

                }
            }
            if (decTxt >= 0 && decTxt <= decdatastr)
            {
                btnOk.IsEnabled = true; isLoad1 = false;
            }
            else
            {
                if (!isLoad1)
                {
                    btnOk.IsEnabled = false;
                    vm.DataModel.QueryTxtInputErr = Lang.tip_refund_change_cannot_be_greater + "【" + decdatastr.ToString() + "】";
                }
                isLoad1 = false;
            }
        }
        private void txtvip_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clicking the VIP text runs the same ChangeCommand as the button.
            ButtonCommon_Click(null,null);
        }
        private void btnreprint_Click(object sender, RoutedEventArgs e)
        {
            vm.ReprintCommand.Execute();
        }

        private void btncomplete_Click(object sender, RoutedEventArgs e)
        {
            vm.CompleteCommand.Execute();
        }
        private void ButtonCommon_Click(object sender, RoutedEventArgs e)
        {
            vm.ChangeCommand.Execute();
        }
        #endregion
        #region 方法
        void LoadAction()
        {
            // Each closure reads vm and the boxes when its key is pressed, not when it is
            // registered.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipInfoChangeView_Close, () =>
            {
                if (vm != null)
                {
                    vm.CloseCommand.Execute();
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipInfoChangeView_RechargeBalance, () =>
            {
                var text = this.DataTxtBox;
                text.Focus();
                text.SelectAll();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipInfoChangeView_EChange, () =>
            {
                var text = this.RefundCardMoney;
                text.Focus();
                text.SelectAll();

            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipInfoChangeView_Change, () =>
            {
                vm.ChangeCommand.Execute();
            });
            // After completion this key reprints. Before completion, and only when Refund_vip is
            // "2", it flips the refund-card toggle and fills or clears both boxes, the same way
            // btn_refundcardvip_Click does.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipInfoChangeView_RePrint, () =>
            {
                if (vm != null)
                {
                    if (vm.DataModel.IsComplete)
                    {
                        vm.ReprintCommand.Execute();
                    }
                    else
                    {
                        if (vm.DataModel.Vip.Refund_vip == "2")
                        {
                            vm.DataModel.RefundCardVipBtnCheck = !vm.DataModel.RefundCardVipBtnCheck;
                            if (vm.DataModel.RefundCardVipBtnCheck)
                            {
                                vm.DataModel.DataTxtInput = vm.DataModel.Vip.Recharge_balance;
                                vm.DataModel.QueryTxtInput = vm.DataModel.Vip.E_Change;
                                // The sum is read from the box texts, not from the model values
                                // assigned just above.
                                vm.DataModel.BtnText = GlobalClass.CurrencySymbol + SumAmt(DataTxtBox.Text, RefundCardMoney.Text).ToString() + " " + Lang.label_return_card + " ";
                            }
                            else
                            {
                                vm.DataModel.DataTxtInput = "0.00";
                                vm.DataModel.QueryTxtInput = "0.00";
                                vm.DataModel.BtnText = Lang.bt_return_only_card;
                            }
                        }
                    }
                }
            });
            // Enter does something only in the RefundCard dialog type.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipInfoChangeView_Enter, () =>
            {
                if (vm.ShowDialogType == ShowPageType.RefundCard.ToString())
                {
                    if (!vm.DataModel.IsComplete)
                    {
                        if (DataTxtBox.IsFocused)
                        {
                            // A blank balance skips the check and moves on. CheckFunc tests the
                            // combined total against vm.TotalAmt, while the message quotes
                            // Recharge_balance.
                            if (!string.IsNullOrEmpty(vm.DataModel.DataTxtInput) && !CheckFunc(vm.DataModel.DataTxtInput, vm.DataModel.QueryTxtInput))
                            {
                                vm.DataModel.DataTxtInputErr = Lang.tip_refund_amount_cannot_be_greater + "【" + vm.DataModel.Vip.Recharge_balance + "】";
                                return;
                            }
                            else
                            {
                                RefundCardMoney.Focus();
                                RefundCardMoney.SelectAll();
                            }
                        }
                        else if (RefundCardMoney.IsFocused)
                        {
                            // From the change box, the same combined check gates
                            // RefundCardCommand.
                            if (!CheckFunc(vm.DataModel.DataTxtInput, vm.DataModel.QueryTxtInput))
                            {
                                vm.DataModel.QueryTxtInputErr = Lang.tip_refund_change_cannot_be_greater + "【" + vm.DataModel.Vip.E_Change + "】";
                                return;
                            }
                            else
                            {
                                vm.RefundCardCommand.Execute();
                            }
                        }
                        else
                        {
                            // When neither box has focus, the refund runs without the combined
                            // check.
                            vm.RefundCardCommand.Execute();
                        }
                    }
                    else
                    {
                        // Once complete, Enter runs CompleteCommand instead.
                        vm.CompleteCommand.Execute();
                    }
                }
            });
        }
        /// <summary>
        /// On failure TryParse leaves 0, so empty or non-numeric input counts as zero.
        /// </summary>
        public decimal ConvertDataDecimal(string str)
        {
            decimal decdata = 0;
            decimal.TryParse(str, out decdata);
            return decdata;
        }
        private decimal SumAmt(string str1, string str2)
        {
            return (ConvertDataDecimal(str1) + ConvertDataDecimal(str2));
        }
        /// <summary>
        /// True when both amounts together fall between 0 and vm.TotalAmt inclusive. With TotalAmt
        /// 40, 30 plus 5 passes and 30 plus 15 fails.
        /// </summary>
        private bool CheckFunc(string str1, string str2)
        {
            bool flag = false;
            if ((ConvertDataDecimal(str1) + ConvertDataDecimal(str2)) >= 0 && (ConvertDataDecimal(str1) + ConvertDataDecimal(str2)) <= vm.TotalAmt)
            {
                flag = true;
            }
            return flag;
        }
        /// <summary>
        /// While the change box shows an error, focus sent to the balance box is pushed back to the
        /// change box, so that error is dealt with first; RefundCardMoney_GotFocus does the
        /// reverse.
        /// </summary>
        private void DataTxtBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(vm.DataModel.QueryTxtInputErr))
            {
                RefundCardMoney.Focus();
                RefundCardMoney.SelectAll();
            }
        }
        private void RefundCardMoney_GotFocus(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(vm.DataModel.DataTxtInputErr))
            {
                DataTxtBox.Focus();
                DataTxtBox.SelectAll();
            }
        }
        #endregion

        private void btn_refundcardvip_Click(object sender, RoutedEventArgs e)
        {
            if (vm != null)
            {
                if (vm.DataModel.Vip.Refund_vip == "2")
                {
                    // Checked fills both boxes with the full stored balance and change and shows
                    // the summed caption; unchecked resets both to "0.00" and shows the only-card
                    // label.
                    if (this.btn_refundcardvip.IsChecked.Value)
                    {
                        vm.DataModel.DataTxtInput = vm.DataModel.Vip.Recharge_balance;
                        vm.DataModel.QueryTxtInput = vm.DataModel.Vip.E_Change;
                        vm.DataModel.RefundCardVipBtnCheck = true;
                        vm.DataModel.BtnText = GlobalClass.CurrencySymbol + SumAmt(DataTxtBox.Text, RefundCardMoney.Text).ToString() + " " + Lang.label_return_card + " ";
                    }
                    else
                    {
                        vm.DataModel.DataTxtInput = "0.00";
                        vm.DataModel.QueryTxtInput = "0.00";
                        vm.DataModel.RefundCardVipBtnCheck = false;
                        vm.DataModel.BtnText = Lang.bt_return_only_card;
                    }
                }
                else
                {
                    // For any other Refund_vip value, only the caption changes and the boxes are
                    // left as they are.
                    vm.DataModel.BtnText = Lang.bt_return_only_card;
                }
            }
        }
    }
}
