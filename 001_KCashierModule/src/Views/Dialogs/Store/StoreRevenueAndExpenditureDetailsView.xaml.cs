/*
 * Code-behind for a dialog that enters one store revenue or expenditure line, using its price,
 * quantity, amount and remark boxes. On Loaded it takes the view model from DataContext, lays out
 * the form with updateUI and registers quick-key actions in loadAciton. updateUI sets which of the
 * price, quantity and amount boxes can be edited from the selected type, and is run again each
 * time the type changes by click or by the Next key. The text and lost-focus handlers keep the
 * three numbers linked: price times quantity gives amount, and amount divided by quantity gives
 * price. The remark is held to a StrLen of 50.
 */
using K.CashierModule.ViewModels.Dialogs.Store;
using K.Controls.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.Core.Tools;

namespace K.CashierModule.Views.Dialogs.Store
{
    /// <summary>
    /// StoreRevenueAndExpenditureDetailsView.xaml 的交互逻辑
    /// </summary>
    public partial class StoreRevenueAndExpenditureDetailsView : UserControl
    {
         /// <summary>
         /// Stays null until Loaded finds a matching DataContext, so every handler that can fire
         /// earlier checks it first.
         /// </summary>
         StoreRevenueAndExpenditureDetailsViewModel vm;//门店收支新增现金收支用户控件
        public StoreRevenueAndExpenditureDetailsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 键盘监听，执行
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // When Alt is held, WPF reports Key.System and puts the real key in SystemKey, so that
            // key is unwrapped before it is handed on.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            bool hand;
            // The shared QuickKeyManager looks up an action by this view's type and the numeric
            // key code, and returns true when it ran one.
            hand = Core.Definition.QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(key), null);

            // Only keys that ran a quick-key action are marked handled; other keys still reach the
            // focused text box.
            if (hand)
               e.Handled = true;
            base.OnPreviewKeyDown(e);
        }
        
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Setup only happens when DataContext is this view model; with any other context the
            // dialog gets no layout and no key actions.
            var model = this.DataContext as StoreRevenueAndExpenditureDetailsViewModel;
            if (model != null)
            {
                // The control is made focusable and focused so that OnPreviewKeyDown gets keys
                // before the user clicks into a box.
                this.Focusable = true;
                this.Focus();
                vm = model;
                AutoControl.Apply(this.grid);
            
                // updateUI runs before loadAciton, so the first editable box already has focus
                // when the key actions are added.
                updateUI();
                loadAciton();
            }
        }

        /// <summary>
        /// 页面数据显示修改
        /// </summary>
        private void updateUI()
        {
            // Runs on Loaded and again after each type change, so every setting is written in both
            // of its states and never left over from the last type.
            if (vm != null)
            {
                var width = this.grid.Width;
                // Both enable flags go back to true first; the checks below then turn off only the
                // ones the current type forbids.
                vm.StoreRevenueAndExpenditureDetailsModel.TbRefoundIsEnabled = true;
                vm.StoreRevenueAndExpenditureDetailsModel.TbPayMentIsEnabled = true;
                if (string.IsNullOrEmpty(vm.StoreRevenueAndExpenditureDetailsModel.TypeId))
                {
                    sptypename.Visibility = Visibility.Collapsed;
                }
                else
                {
                    sptypename.Visibility = Visibility.Visible;

                }

                // A preset price locks both price and amount. Only quantity is left open to drive
                // the amount, and only when the type is not "1".
                if (String.IsNullOrEmpty(vm.StoreRevenueAndExpenditureDetailsModel.Price))
                {
                    tbamt.IsReadOnly = false;
                    tbprice.IsReadOnly = false;
                }
                else
                {
                    tbamt.IsReadOnly = true;
                    tbprice.IsReadOnly = true;
                }
                // Type "1" locks quantity. If a price is also preset, all three boxes end up
                // read-only.
                if (vm.StoreRevenueAndExpenditureDetailsModel.TypeId == "1")
                {
                    tbqty.IsReadOnly = true;
                }
                else
                {
                    tbqty.IsReadOnly = false;
                }
                //收
                if (vm.StoreRevenueAndExpenditureDetailsModel.SelectMode == "0")
                {
                    rbpayment.IsChecked = true;
                }
                //付
                else if (vm.StoreRevenueAndExpenditureDetailsModel.SelectMode == "1")
                {
                    rbrefund.IsChecked = true;
                }
                //默认
                else
                {
                    rbpayment.IsChecked = true;
                }
                //增盘时现金支出，现金收支实名 不可选择
                if (vm.StoreRevenueAndExpenditureDetailsModel.TypeId == "1")
                {
                    vm.StoreRevenueAndExpenditureDetailsModel.TbPayMentIsEnabled = false;
                }
                if (!vm.StoreRevenueAndExpenditureDetailsModel.IsRefund)
                {
                    vm.StoreRevenueAndExpenditureDetailsModel.TbRefoundIsEnabled = false;
                }
                //价格数量金额联动，只保留一个可编辑
                if (this.tbprice.IsReadOnly)
                {
                    if (this.tbqty.IsReadOnly)
                    {
                        
                        this.tbamt.Focus();
                        this.tbamt.SelectAll();
                    }

                    else
                    {
                        this.tbqty.Focus();
                        this.tbqty.SelectAll();
                    }
                }
                else
                {
                    this.tbprice.Focus();
                    this.tbprice.SelectAll();
                }
                // Shortcut hints come from the view model's QuickDic and are then blanked for any
                // box that cannot be edited, so no hint points at a locked field.
                tbrprice.Text = vm.QuickDic["StoreRevenueAndExpenditureDetailsView_Price"];
                tbrqty.Text = vm.QuickDic["StoreRevenueAndExpenditureDetailsView_Qty"];
                tbramt.Text = vm.QuickDic["StoreRevenueAndExpenditureDetailsView_Amt"];
                if (tbprice.IsReadOnly)
                {
                    tbrprice.Text = "";
                }
                if (tbqty.IsReadOnly)
                {
                    tbrqty.Text = "";
                }
                if (tbamt.IsReadOnly)
                {
                    tbramt.Text = "";
                }

            }
        }
        /// <summary>
        /// 加载事件
        /// </summary>
        private void loadAciton()
        {            
            // Each lambda is stored in the shared QuickKeyManager under one QuickKeyDefined entry;
            // OnPreviewKeyDown sends keys to the same manager.
            Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Close, () =>
            {
                //关闭
                vm?.ReturnCmd.Execute();
            });
            // The Ok key walks focus forward through price, quantity, amount and remark, skipping
            // read-only boxes. It saves only when the remark box has focus and the remark's StrLen
            // is 50 or less.
            Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Ok, () =>
            {
                if (this.tbmark.IsFocused)
                {
                    if (tbmark.Text.StrLen() <= 50)
                    {
                        vm.SaveCommand.Execute();
                    }
                }
                else
                {
                    if (this.tbprice.IsFocused)
                    {
                        if (!this.tbqty.IsReadOnly)
                        {
                            //不是只读
                            this.tbqty.Focus();
                            this.tbqty.SelectAll();
                        }
                        else
                        {
                            // The return stops the fall-through to the remark box once the amount
                            // box has taken focus.
                            if (!this.tbamt.IsReadOnly)
                            {
                                //不是只读
                                this.tbamt.Focus();
                                this.tbamt.SelectAll();
                                return;
                            }
                            this.tbmark.Focus();
                            this.tbmark.SelectAll();
                        }

                    }
                    else if (this.tbqty.IsFocused)
                    {
                        {
                            // Same rule as from price: go to the amount box if it can be edited,
                            // otherwise go to the remark box.
                            if (!this.tbamt.IsReadOnly)
                            {
                                //不是只读
                                this.tbamt.Focus();
                                this.tbamt.SelectAll();
                                return;
                            }
                            this.tbmark.Focus();
                            this.tbmark.SelectAll();
                        }
                    }
                    else if (this.tbamt.IsFocused)
                    {
                        this.tbmark.Focus();
                        this.tbmark.SelectAll();
                    }
                }
            });
            //下一个
            Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Next, () =>
            {
                // The checked type sets the position, and the next type is found by Index + 1, not
                // by list order. With types at Index 0,1,2 and 2 checked, no Index 3 exists, so
                // the first list entry is checked instead.
                var item = vm.StoreRevenueAndExpenditureDetailsModel.StoreRevenueAndExpenditureTypes.Where(x => x.Check)
                    .FirstOrDefault();
                if (item != null)
                {
                    Models.Dialogs.Store.StoreRevenueAndExpenditureType nextItem = vm.StoreRevenueAndExpenditureDetailsModel.StoreRevenueAndExpenditureTypes.Where(x => x.Index == item.Index + 1).FirstOrDefault();
                    if (nextItem != null)
                    {
                        item.Check = false;
                        nextItem.Check = true;
                        // RefreshData runs before updateUI, so the locks and focus are worked out
                        // from the new type's model values.
                        vm.RefreshData();
                        updateUI();
                    }
                    else
                    {
                        // With only one type, the wrap would pick the item that is already
                        // checked, so nothing changes.
                        if (vm.StoreRevenueAndExpenditureDetailsModel.StoreRevenueAndExpenditureTypes.Count > 1)
                        {
                            vm.StoreRevenueAndExpenditureDetailsModel.StoreRevenueAndExpenditureTypes.Where(x => x.Check)
                        .First().Check = false;
                            vm.StoreRevenueAndExpenditureDetailsModel.StoreRevenueAndExpenditureTypes.First().Check = true;
                            vm.RefreshData();
                            updateUI();
                        }
                    }
                }
            });
            //向左
            Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Left, () =>
            {
                // The Left key selects the receipt radio unless TypeName equals the fixed text
                // compared here.
                if (vm.StoreRevenueAndExpenditureDetailsModel.TypeName != "支出")
                {
                    rbpayment.IsChecked = true;
                    rbrefund.IsChecked = false;
                }
              
            });
            //向右
            Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Right, () =>
            {
                // The Right key selects the payment radio only when the model's IsRefund is true,
                // the same flag that decides TbRefoundIsEnabled in updateUI.
                if (vm.StoreRevenueAndExpenditureDetailsModel.IsRefund)
                {
                    rbpayment.IsChecked = false;
                    rbrefund.IsChecked = true;
                }

            });
            //价格
            Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Price, () =>
            {
                // The Price, Qty and Amt keys do nothing for a read-only box, so focus never moves
                // to a locked field.
                if (tbprice.IsReadOnly)
                {
                    return;
                }
                this.tbprice.Focus();
                this.tbprice.SelectAll();
            });

            //数量
            Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Qty, () =>
            {
                if (tbqty.IsReadOnly)
                {
                    return;
                }
                this.tbqty.Focus();
                this.tbqty.SelectAll();
            });
            //金额
            Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Amt, () =>
            {
                if (tbamt.IsReadOnly)
                {
                    return;
                }
                this.tbamt.Focus();
                this.tbamt.SelectAll();
            });
            //备注
            Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_Mark, () =>
            {
                this.tbmark.Focus();
                this.tbmark.SelectAll();
            });
            //系统键
            Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.StoreRevenueAndExpenditureDetailsView_SystemKey, () =>
            {
                // vm? leaves the system-key action as a no-op if the view model is not set.
                vm?.ShowSystemKeyCmd.Execute();
            });
        }
        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Clicking a type tile sets Check on that tile alone; every other type is cleared. The
        /// form then refreshes the same way as with the Next key.
        /// </summary>
        private void bditemtype_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is FrameworkElement bd)
            {
                if (bd.DataContext is Models.Dialogs.Store.StoreRevenueAndExpenditureType x)
                {
                    // All checks are cleared first, so exactly one type is checked and the Next
                    // key can find it with FirstOrDefault.
                    vm.StoreRevenueAndExpenditureDetailsModel.StoreRevenueAndExpenditureTypes.ForEach(t => t.Check = false);
                    x.Check = true;
                    vm.RefreshData();
                    updateUI();
                }
            }

        }

        /// <summary>
        /// 失去焦点校验
        /// 价格*数量
        /// 总价/数量
        /// 总价
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tb_PreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // The switch uses the sender's Name, so this handler works only for boxes with exactly
            // these names.
            if (sender is FrameworkElement tbbox)
            {
                decimal Price = 0;//价格
                decimal Qty = 0;//数量
                decimal Amt = 0;//金额
                switch (tbbox.Name)
                {
                    case "tbprice":
                        //价格
                        if (this.tbprice.Text == "0" || this.tbprice.Text.StartsWith("00"))
                        {
                            this.tbprice.Focus();
                            this.tbprice.SelectAll();
                            e.Handled = true;
                        }
                        else
                        {
                            // TryParse leaves zero on bad input. Zero price skips the update, and
                            // a zero or blank quantity sets Amt to zero. Example: price 2.5 and
                            // quantity 4 give Amt "10.0", since no format is given.
                            decimal.TryParse(tbprice.Text, out Price);
                            decimal.TryParse(tbqty.Text, out Qty);
                            if(!(Price == 0))
                                vm.StoreRevenueAndExpenditureDetailsModel.Amt = (Price * Qty).ToString();
                        }

                        break;
                    case "tbqty":
                        //数量
                        if (this.tbqty.Text == "0" || this.tbqty.Text.StartsWith("00"))
                        {
                            this.tbqty.Focus();
                            this.tbqty.SelectAll();
                            e.Handled = true;
                        }
                        else
                        {
                            // Same rule as price: amount is rebuilt only when the parsed price is
                            // not zero.
                            decimal.TryParse(tbqty.Text, out Qty);
                            decimal.TryParse(tbprice.Text, out Price);
                            if (!(Price == 0))
                                vm.StoreRevenueAndExpenditureDetailsModel.Amt = (Price * Qty).ToString();
                        }

                        break;

                    case "tbamt":
                        //金额
                        if (this.tbamt.Text == "0" || this.tbamt.Text.StartsWith("00"))
                        {
                            this.tbamt.Focus();
                            this.tbamt.SelectAll();
                            e.Handled = true;
                        }
                        else
                        {
                            // Here price comes from amount. Both must be non-zero, which also
                            // prevents division by zero. Example: amount 10 and quantity 4 give
                            // Price "2.5".
                            decimal.TryParse(tbamt.Text, out Amt);
                            decimal.TryParse(tbqty.Text, out Qty);
                            if(!(Amt == 0) && Qty != 0)
                                vm.StoreRevenueAndExpenditureDetailsModel.Price = (Amt / Qty).ToString();
                        }

                        break;
                    //备注
                    case "tbmark":
                        // A remark whose StrLen is over 50 keeps focus until it is shortened.
                        if (tbmark.Text.StrLen() > 50)
                        {
                            this.tbmark.Focus();
                            this.tbmark.SelectAll();
                            e.Handled = true;
                        }
                        break;
                }
            }

        }

        /// <summary>
        /// Choosing receipt stores SelectMode "0" and gives all four boxes the base style. The vm
        /// check skips this for Checked events raised before Loaded.
        /// </summary>
        private void rbpayment_Checked(object sender, RoutedEventArgs e)
        {

            if (vm != null)
            {
                //选中收。选中付款样式
                vm.StoreRevenueAndExpenditureDetailsModel.SelectMode = "0";
                this.tbprice.Style = (Style)Application.Current.Resources["V2TextBoxBaseStyle"];
                this.tbqty.Style = (Style)Application.Current.Resources["V2TextBoxBaseStyle"];
                this.tbamt.Style = (Style)Application.Current.Resources["V2TextBoxBaseStyle"];
                this.tbmark.Style = (Style)Application.Current.Resources["V2TextBoxBaseStyle"];
            }
        }

        /// <summary>
        /// Choosing payment stores SelectMode "1" and gives the boxes the green style, so the mode
        /// can be seen in every field.
        /// </summary>
        private void rbrefund_Checked(object sender, RoutedEventArgs e)
        {

            if (vm != null)
            {
                //选中付。选中付款样式
                vm.StoreRevenueAndExpenditureDetailsModel.SelectMode = "1";
                this.tbprice.Style = (Style)Application.Current.Resources["V2TextBoxGreenStyle"];
                this.tbqty.Style = (Style)Application.Current.Resources["V2TextBoxGreenStyle"];
                this.tbamt.Style = (Style)Application.Current.Resources["V2TextBoxGreenStyle"];
                this.tbmark.Style = (Style)Application.Current.Resources["V2TextBoxGreenStyle"];
            }
        }
        //RADIO二次事件
        private void radio_rbpayment(object sender, RoutedEventArgs e)
        {
            // Both radios are set explicitly, so exactly one is checked even if they do not share
            // a group.
            rbpayment.IsChecked = true;
            rbrefund.IsChecked = false;
        }
        private void radio_rbrefund(object sender, RoutedEventArgs e)
        {
            rbpayment.IsChecked = false;
            rbrefund.IsChecked = true;
        }
        /// <summary>
        /// TEXT变化介绍，价格数量金额联动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tbprice_TextChanged(object sender, TextChangedEventArgs e)
        {
            // TextChanged can fire while the XAML is being built, before Loaded sets vm, so it
            // returns early then.
            if (vm == null)
            {
                return;
            }
            if (sender is FrameworkElement tbbox)
            {
                decimal Price = 0;//价格
                decimal Qty = 0;//数量
                decimal Amt = 0;//金额
                switch (tbbox.Name)
                {
                    case "tbprice":
                        //价格
                        if (this.tbprice.IsFocused)
                        {
                            decimal.TryParse(tbprice.Text, out Price);
                            decimal.TryParse(tbqty.Text, out Qty);
                            // Same linking as on lost focus, but rounded with "f2": price 2.5 and
                            // quantity 4 give Amt "10.00".
                            if (!(Price == 0))
                                vm.StoreRevenueAndExpenditureDetailsModel.Amt = (Price * Qty).ToString("f2");
                        }

                        break;
                    case "tbqty":
                        //数量
                        if (this.tbqty.IsFocused)
                        {
                            decimal.TryParse(tbqty.Text, out Qty);
                            decimal.TryParse(tbprice.Text, out Price);
                            if (!(Price == 0))
                                vm.StoreRevenueAndExpenditureDetailsModel.Amt = (Price * Qty).ToString("f2");
                        }

                        break;

                    case "tbamt":
                        //金额
                        if (this.tbamt.IsFocused)
                        {
                            // Amount 10 and quantity 3 give Price "3.33". This needs a non-zero
                            // amount and quantity.
                            decimal.TryParse(tbamt.Text, out Amt);
                            decimal.TryParse(tbqty.Text, out Qty);
                            if(!(Amt == 0) && Qty != 0)
                                vm.StoreRevenueAndExpenditureDetailsModel.Price = (Amt / Qty).ToString("f2");
                        }
                        break;
                    //备注
                    case "tbmark":
                        // On every keystroke, a remark whose StrLen is over 50 pulls focus back to
                        // the remark box.
                        if (tbmark.Text.StrLen() > 50)
                        {
                            this.tbmark.Focus();
                            this.tbmark.SelectAll();
                            e.Handled = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// BorderTextBox stores the last remark text that passed the limit. An edit that goes past
        /// 50 by StrLen is undone by restoring that text, and the caret moves to its end.
        /// </summary>
        private void tbmark_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(tbmark.Text))
            {
                if (tbmark.Text.StrLen() <= 50)
                {
                    BorderTextBox.SetPreText(tbmark, tbmark.Text);
                }
                else
                {
                    // Setting Text fires this handler again with the restored text. That text is
                    // within the limit, so it is simply stored again.
                    tbmark.Text = BorderTextBox.GetPreText(tbmark);
                    tbmark.SelectionStart = tbmark.Text.Length;
                }
            }
            else
            {
                // Clearing the remark also clears the stored text, so a later over-limit edit goes
                // back to empty and not to an older remark.
                BorderTextBox.SetPreText(tbmark, string.Empty);
            }
        }
    }
}
