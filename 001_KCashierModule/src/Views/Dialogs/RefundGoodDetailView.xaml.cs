/*
 * Code-behind for a refund item dialog where price, quantity, amount and a refund reason are
 * edited by mouse or quick keys and then saved through the view model. Key presses go first to
 * QuickKeyManager. The actions registered in AddKeyAction then call ExecOk, SelectItem,
 * SelectReason or view model commands. Typed values have the currency symbol stripped, are checked
 * with vm.CheckData and are applied with vm.UpdateData. Focus then moves to OK or back to
 * quantity. Most handlers read the vm field, which only this_Loaded sets.
 */
using K.Core.Common;
using K.Core.Definition;
using K.CashierModule.ViewModels.Dialogs;
using Mapster;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// RefundGoodDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class RefundGoodDetailView : UserControl
    {

        /// <summary>
        /// Assigned from DataContext in this_Loaded. Most handlers read it without a null check, so
        /// it must be set before they run.
        /// </summary>
        private RefundGoodDetailViewModel vm;
        public RefundGoodDetailView()
        {
            InitializeComponent();
            System.Windows.Input.Keyboard.AddGotKeyboardFocusHandler(this, OnGotFocus);

        }

        private void OnGotFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
          
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // The Key enum's numeric value and this view's type pick an action registered in
            // AddKeyAction. When one runs, marking the event handled keeps the key from acting as
            // a normal key press.
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key)))
            {
                e.Handled = true;
            }
            base.OnKeyDown(e);

        }


        /// <summary>
        /// 根据获取焦点的文本框确认输入
        /// </summary>
        private void ExecOk()
        {
            // With OK focused, the OK key acts like clicking OK.
            if(btnOk.IsFocused)
            {
                btnOk_Click(null, null);
            }
            else
            {
                // Only price, quantity and amount supply text. For the reason box, or when no
                // field is focused, text stays empty, so the parse below fails and the else branch
                // runs.
                string strFocus = "";
                string text = "";
                if (txtPrice.IsFocused)
                {
                    strFocus = "price";
                    text = txtPrice.Text;
                }
                else if (txtQty.IsFocused)
                {
                    strFocus = "qty";
                    text = txtQty.Text;
                }
                else if (txtAmt.IsFocused)
                {
                    strFocus = "amt";
                    text = txtAmt.Text;
                }
                else if (txtReason.IsFocused)
                {
                    strFocus = "reason";
                }

                decimal value = 0.0m;
                // CheckData runs only after a successful parse. Example: with quantity focused and
                // "3" typed, UpdateData("qty", 3) runs, then SelectItem("") focuses OK or
                // quantity.
                if (Decimal.TryParse(text.Replace(GlobalClass.CurrencySymbol, ""), out value) && vm.CheckData())
                {
                    vm.UpdateData(strFocus, value);
                    SelectItem("");
                }
                else
                {
                    // The failing field is reselected, and isEnter keeps SelectItem from
                    // refocusing the reason box. In the reason case focus moves to OK instead.
                    SelectItem(strFocus, true);
                    if (strFocus == "reason")
                        btnOk.Focus();
                }
            }
        }

        /// <summary>
        /// 当数量框輸入不符合时按Ok隻獲取光標
        /// </summary>
        private void GetBtnFocuse() 
        {
            // Moving focus to OK makes the quantity box lose keyboard focus, so
            // txtQty_LostKeyboardFocus applies or rejects the quantity before price or amount is
            // focused.
            if (txtQty.IsFocused)
            {
                btnOk.Focus();
            }

        }


        /// <summary>
        /// 添加快捷鍵操作
        /// </summary>
        private void AddKeyAction()
        {
            // Runs on each Loaded. The field selection keys act only when vm.CheckData passes; OK,
            // close, quantity step, reason clear and the arrow keys act without it.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundGoodDetailView_Ok, () => {
                ExecOk();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundGoodDetailView_Close, () => {
                vm.CloseCommand.Execute();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundGoodDetailView_SelectPrice, () => {
                if (vm.CheckData())
                {
                    GetBtnFocuse();
                    SelectItem("price");
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundGoodDetailView_SelectQty, () => {
                if (vm.CheckData())
                {
                    SelectItem("qty");
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundGoodDetailView_SelectReason, () => {
                if (vm.CheckData())
                {
                    SelectItem("reason");
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundGoodDetailView_SelectAmt, () => {
                if (vm.CheckData())
                {
                    GetBtnFocuse();
                    SelectItem("amt");
                }  
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundGoodDetailView_AddQty, () => {
                vm.EditQtyCommand.Execute("+");
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundGoodDetailView_SubQty, () => {
                vm.EditQtyCommand.Execute("-");
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundGoodDetailView_DelReason, () => {
                // Reuses the clear handler, which ignores its arguments.
                this.clearimage_MouseDown(null,null);
            });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundGoodDetailView_Left, () => {
                SelectReason(Key.Left);
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundGoodDetailView_Up, () => {
                SelectReason(Key.Up);
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundGoodDetailView_Right, () => {
                SelectReason(Key.Right);
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundGoodDetailView_Down, () => {
                SelectReason(Key.Down);
            });
        }

        /// <summary>
        /// 方向键选中原因
        /// </summary>
        private void SelectReason(Key _key)
        {
            // A null model or list, or an empty list, returns early, so the foreach below always
            // gets a sequence.
            if (!(vm.RefundGoodDetailModel?.RefundReasons?.Count > 0))
                return;
            // The reasons are treated as rows of four. Up and Down step the index by 4, Left and
            // Right by 1, and a step outside 0..Count-1 is ignored. Example: with 10 reasons, Down
            // from 5 gives 9, while Down from 6 stays at 6.
            switch (_key)
            {
                case Key.Up:
                    if (vm.RefundGoodDetailModel.Current_RefundReasonsIndex - 4 >= 0)
                    {
                        vm.RefundGoodDetailModel.Current_RefundReasonsIndex -= 4;
                    }
                    break;
                case Key.Down:
                    if (vm.RefundGoodDetailModel.Current_RefundReasonsIndex + 4
                            <= vm.RefundGoodDetailModel?.RefundReasons?.Count - 1)
                    {
                        vm.RefundGoodDetailModel.Current_RefundReasonsIndex += 4;
                    }
                    break;
                case Key.Left:
                    if (vm.RefundGoodDetailModel.Current_RefundReasonsIndex - 1 >= 0)
                    {
                        vm.RefundGoodDetailModel.Current_RefundReasonsIndex -= 1;
                    }
                    break;
                case Key.Right:
                    if (vm.RefundGoodDetailModel.Current_RefundReasonsIndex + 1
                            <= vm.RefundGoodDetailModel?.RefundReasons?.Count - 1)
                    {
                        vm.RefundGoodDetailModel.Current_RefundReasonsIndex += 1;
                    }
                    break;
            }

            // Only the reason whose Index equals the current index is checked, and it becomes the
            // current reason and text. If no Index matches, every reason is unchecked and the
            // current reason is unchanged.
            foreach (var p in vm.RefundGoodDetailModel?.RefundReasons)
            {
                if (p.Index == vm.RefundGoodDetailModel.Current_RefundReasonsIndex)
                {
                    p.Check = true;
                    vm.RefundGoodDetailModel.Current_RefundReasons = p;
                    vm.RefundGoodDetailModel.RefundReasonTxt = p.Name;
                }
                else
                {
                    p.Check = false;
                }
            }

        }
        /// <summary>
        /// 获取焦点
        /// </summary>
        private void SelectItem(string type, bool isEnter =false)
        {
            // Any other type, including "" and the "+"/"-" tags, falls to the last branch.
            if (type == "price")
            {
                txtPrice.Focus();
                this.txtPrice.SelectAll();
            }
            else if (type == "qty")
            {
                // A focus failure is logged and swallowed.
                try
                {
                    txtQty.Focus();
                    this.txtQty.SelectAll();
                }
                catch (Exception ex)
                {
                    vm?.logger?.Info("数量控件获取焦点异常："+ex.ToString());
                }
             
            }
            else if (type == "reason")
            {
               if(!isEnter)
                  txtReason.Focus();

                if (vm.RefundGoodDetailModel.RefundReasons != null && vm.RefundGoodDetailModel.RefundReasons.Count > 0)
                {
                    // With no reason text the first reason is selected. Otherwise the one whose
                    // Name matches is selected, which is null if none matches.
                    if (String.IsNullOrEmpty(vm.RefundGoodDetailModel.RefundReasonTxt))
                    {
                        vm.SelectItemCmd.Execute(vm.RefundGoodDetailModel.RefundReasons.FirstOrDefault());
                    }
                    else 
                    {
                        vm.SelectItemCmd.Execute(vm.RefundGoodDetailModel.RefundReasons.FirstOrDefault(o=>o.Name == vm.RefundGoodDetailModel.RefundReasonTxt));
                    }

                    tbCancelReason.Visibility = System.Windows.Visibility.Visible;
                }
            }
            else if (type == "amt")
            {
                // When is_default_max_qty is "1" and quantity is 0, the amount is zeroed before
                // its box is focused.
                if (vm.RefundGoodDetailModel.GoodDetail.is_default_max_qty == "1" && vm.RefundGoodDetailModel.Qty == 0)
                {
                    vm.RefundGoodDetailModel.Amt = 0;
                }
                txtAmt.Focus();
                this.txtAmt.SelectAll();
            }
            else
            {
                // Focus goes to OK when vm.CheckQtyData accepts the quantity. Otherwise it goes to
                // the quantity box, with its text selected for retyping.
                if (vm.CheckQtyData(vm.RefundGoodDetailModel.Qty))
                {
                    btnOk.Focus();
                }
                else
                {
                    txtQty.Focus();
                    this.txtQty.SelectAll();
                }
            }
        }

        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            K.Controls.Controls.AutoControl.Apply(conent);

            // vm keeps its previous value unless DataContext is a RefundGoodDetailViewModel.
            if ((this.DataContext as RefundGoodDetailViewModel) != null)
            {
                vm = this.DataContext as RefundGoodDetailViewModel;
            }
            // A reason already present on open is selected again by name, and the clear control is
            // shown.
            if (!string.IsNullOrEmpty(txtReason.Text) && !String.IsNullOrEmpty(vm.RefundGoodDetailModel.RefundReasonTxt))
            {
                this.vm.SelectItemCmd.Execute(vm.RefundGoodDetailModel.RefundReasons.FirstOrDefault(o => o.Name == vm.RefundGoodDetailModel.RefundReasonTxt));
                tbCancelReason.Visibility = System.Windows.Visibility.Visible;

            }

            // Focus lands last on OK, so the OK key can save at once.
            this.Focusable = true;
            this.Focus();
            btnOk.Focus();
            AddKeyAction();
        }

        /// <summary>
        /// 取消原因
        /// </summary>
        private void clearimage_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The local vm shadows the field, but SelectItem("") below still uses the field.
            if ((this.DataContext as RefundGoodDetailViewModel) != null)
            {
                RefundGoodDetailViewModel vm = this.DataContext as RefundGoodDetailViewModel;
                // The text is emptied, focus moves to OK or quantity, and the clear control is
                // hidden. Then the current reason is dropped and every reason is unchecked.
                txtReason.Text = "";
                SelectItem("");
                tbCancelReason.Visibility = System.Windows.Visibility.Hidden;
                vm.RefundGoodDetailModel.Current_RefundReasons = null;
                if (vm.RefundGoodDetailModel.RefundReasons != null)
                foreach (var p in vm.RefundGoodDetailModel?.RefundReasons)
                {
                    p.Check = false;
                }
            }
        }

        private void txtPrice_MouseDown(object sender, MouseButtonEventArgs e)
        {
            
            // One handler serves several inputs; the sender's Tag names a field or a "+"/"-" step.
            // box is null for a sender that is not a TextBoxEx, so it counts as empty and skips
            // the CheckData gate.
            TextBox box = sender as K.Controls.Controls.TextBoxEx;
            string tag = (sender as FrameworkElement).Tag?.ToString();
            if (string.IsNullOrEmpty(box?.Text) || vm.CheckData())
            {
                if (tag == "+" || tag == "-")
                {
                    vm.EditQtyCommand.Execute(tag);
                    // "+" or "-" falls to SelectItem's last branch, focusing OK or quantity.
                    SelectItem(tag, false);
                }
                else
                {
                    decimal amt = 0.00m;
                    // txtAmt.Text is parsed as is. A failed parse leaves amt at 0, and that is
                    // stored in UpdateAmt before EditCommand runs.
                    decimal.TryParse(txtAmt.Text, out amt);
                    vm.RefundGoodDetailModel.UpdateAmt = amt;
                    vm.EditCommand.Execute(tag);
                    SelectItem(tag, false);
                    // If the silent check fails, the clicked field stays focused and nothing is
                    // updated.
                    if (!vm.CheckDataNoTips())
                        return;
                    decimal value = 0.0m;
                    string text = "";
                    // NumberTextBox gives TbAmt and TextBoxEx gives Text. Any other sender leaves
                    // text empty and the update is skipped.
                    if (sender is K.Controls.Controls.NumberTextBox)
                    {
                        K.Controls.Controls.NumberTextBox txt = sender as K.Controls.Controls.NumberTextBox;
                        text = txt.TbAmt;
                    }
                    else if (sender is K.Controls.Controls.TextBoxEx)
                    {
                        K.Controls.Controls.TextBoxEx txt = sender as K.Controls.Controls.TextBoxEx;
                        text = txt.Text;
                    }
                    if (Decimal.TryParse(text.Replace(GlobalClass.CurrencySymbol, ""), out value))
                    {
                        vm.UpdateData(tag, value);
                        SelectItem("");
                    }
                    // The step icons are refreshed after a quantity click even if the parse
                    // failed.
                    if (tag == "qty")
                    {
                        vm.UpdateAddOrSubIcon();
                    }
                }
            }
            else
            {
                // With text present and failed checks, the press is marked handled so the control
                // ignores it.
                e.Handled = true;
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if (vm.CheckData())
            {
                vm?.SaveCommand?.Execute();
            }
        }

        private void txtQty_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            decimal value = 0.0m;
            // A valid quantity is applied. An invalid one returns focus to the box with its text
            // selected, so focus stays there until the quantity is corrected.
            if (Decimal.TryParse(txtQty.Text.Replace(GlobalClass.CurrencySymbol, ""), out value) && vm.CheckData())
            {
                vm.UpdateData("qty", value);
                SelectItem("");
            }
            else
            {
                SelectItem("qty", true);
            }
        }

        /// <summary>
        /// 单价变更时取消错误圈起
        /// </summary>
        private void txtPrice_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The flag is written only when set, so edits in a box with no error leave the model
            // untouched.
            if(vm?.RefundGoodDetailModel?.PriceError == true)
                vm.RefundGoodDetailModel.PriceError = false;
                        
        }

        /// <summary>
        /// 数量变更时取消错误圈起
        /// </summary>
        private void txtQty_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm?.RefundGoodDetailModel?.QtyError == true)
                vm.RefundGoodDetailModel.QtyError = false;
        }

        /// <summary>
        /// 金额变更时取消错误圈起
        /// </summary>
        private void txtAmt_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm?.RefundGoodDetailModel?.AmtError == true)
                vm.RefundGoodDetailModel.AmtError = false;
        }

        private void bg_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            txtReason.Focus();
            tbCancelReason.Visibility = Visibility.Visible;
            // The clicked element's DataContext is the reason item; any other context passes null.
            vm.SelectItemCmd.Execute((sender as FrameworkElement).DataContext as Models.Dialogs.RefundReason);
            e.Handled = true;

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closes the hosting window directly, not through vm.CloseCommand as the close quick
            // key does.
            Window.GetWindow(this).Close();
        }
    }
}
