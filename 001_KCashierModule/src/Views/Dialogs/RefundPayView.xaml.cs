/*
 * Code-behind for a refund payment dialog. It takes its RefundPayViewModel from the DataContext on
 * Loaded and routes keyboard and mouse input to that view model's commands. After most actions it
 * puts focus back in the amount box txt with its text selected. Loaded must run before any input,
 * because it stores vm, registers the quick-key actions and wires the query dialog callbacks, and
 * the key handlers read vm directly. While the query dialog is shown (IsShowQuery), payment-method
 * quick keys and QuickKeyManager dispatch are suppressed.
 */
using K.CashierModule.Models;
using K.CashierModule.Models.Dialogs;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Definition;
using K.Core.Tools;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for RefundPayView.xaml
    /// </summary>
    public partial class RefundPayView : UserControl
    {
        /// <summary>
        /// Set only in UserControl_Loaded, and only when the DataContext is a RefundPayViewModel.
        /// </summary>
        private RefundPayViewModel vm;
        public RefundPayView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 捕获支付快捷键捕获
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // For Alt combinations and F10, WPF reports Key.System and puts the real key in
            // SystemKey, so this recovers the key actually pressed.
            Key key = (e.Key == Key.System ? e.SystemKey : e.Key);
            // A payment method matches when its quick_key, trimmed and upper-cased, equals the Key
            // enum name; for example, quick_key "d1" matches the top-row 1 key, whose name is
            // "D1".
            var paymod = vm.listPayWay.FirstOrDefault(x => x.quick_key.Trim().ToUpper().Equals(key.ToString()));
            if (paymod != null && !vm.RefundModel.IsShowQuery)
            {
                vm.SelectPayWayCommand.Execute(paymod);
                // The key is marked handled but processing continues, so the same key still
                // reaches the paging and QuickKeyManager checks below.
                e.Handled = true;
                txt.Focus();
                txt.SelectAll();
            }
            // Left and Right go to the payment-method pager and return early, so they never reach
            // QuickKeyManager or the base handler.
            if (key == Key.Left || key == Key.Right)
            {
                paywaybg.Pagination_PreviewKeyUp(null, e);
                return;
            }

            if (!vm.RefundModel.IsShowQuery)
            {
                // Passes this view's type and the raw key code to QuickKeyManager, only while the
                // query dialog is hidden.
                QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key));
            }
            base.OnKeyDown(e);
        }

        //快捷键方法绑定
        private void AddKeyAction()
        {
            // The two pay shortcuts split by mode: Pay acts only when the pay list is editable and
            // Pay_F1 only when it is not, so at most one of them fires in a given state.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundPayView_Pay, () =>
            {
                if (vm.IsEditable_List && !vm.RefundModel.IsShowQuery)
                {
                    vm?.PayCommand.Execute();
                    txt.Focus();
                    txt.SelectAll();
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundPayView_Pay_F1, () =>
            {
                if (!vm.IsEditable_List && !vm.RefundModel.IsShowQuery)
                {
                    vm?.PayCommand.Execute();
                    txt.Focus();
                    txt.SelectAll();
                }
            });
            // Close is not gated on the query dialog or edit state.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundPayView_Esc, () =>
            {
                vm?.CloseCommand.Execute();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundPayView_EditPay, () =>
            {
                // The click handlers read neither argument, so the shortcuts call them with nulls.
                noedit_MouseLeftButtonDown(null, null);

            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundPayView_EditComplete, () =>
            {
                editComplete_MouseLeftButtonDown(null, null);

            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundPayView_DelPay, () =>
            {
                //删除选择支付方式
                if (vm.IsEditable_List)
                {
                    // With an editable list this removes the currently selected pay entry;
                    // otherwise it falls back to ClearPay through the clear button handler.
                    vm?.DeleteCommand?.Execute(vm.RefundModel.SelectPayListItem);
                   
                }
                else
                {
                    clearBtn_Click(null, null);
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundPayView_Up, () =>
            {
                if (vm.RefundModel.IsEdit)
                {
                    if (vm.RefundModel.PayList?.Count > 0)
                    {
                        // hotOperate tells UpDownItemCmd which direction to move, so it must be
                        // set before Execute. A null PayList makes the count comparison false and
                        // skips the move.
                        vm.hotOperate = "up";
                        vm.UpDownItemCmd.Execute();
                    }
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundPayView_Down, () =>
            {
                if (vm.RefundModel.IsEdit)
                {
                    if (vm.RefundModel.PayList?.Count > 0)
                    {
                        vm.hotOperate = "down";
                        vm.UpDownItemCmd.Execute();
                    }
                }
            });
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);

            //加载viewmodle 以及按钮事件绑定
            if (this.DataContext is RefundPayViewModel vm)
            {
                this.vm = vm;
                // ActualHeight is only known after layout, which is why the input box is sized to
                // the stack border here rather than in the constructor.
                txt.Height = stack.ActualHeight;
                txt.SelectAll();
                txt.Focus();
               
                // Clearing IsShowQuery re-enables the quick-key paths in OnPreviewKeyDown.
                querydialog.CloseAction += () =>
                {
                    vm.RefundModel.IsShowQuery = false;
                                       
                    txt.SelectAll();
                   
                    txt.Focus();
                };
                querydialog.OkAction += () =>
                {
                    //确认按钮绑定了退款操作
                    vm?.EnterCommand.Execute();
                    txt.SelectAll();
                    txt.Focus();
                };
                // The view model calls this to move focus into the query dialog. BeginInvoke at
                // Render priority defers the focus call until the dispatcher reaches that
                // priority.
                vm.SetFocusedAction = new Action(() =>
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        querydialog.Focusable = true;
                        querydialog.FocusEx();
                    }), System.Windows.Threading.DispatcherPriority.Render);
                });
                // Quick keys are registered before LoadCmd runs, and only when the DataContext is
                // the expected view model.
                AddKeyAction();
                vm.LoadCmd.Execute(this);
            }
            
        }
        /// <summary>
        /// Shared with the EditPay shortcut. EditCommand runs only when the pay list is editable.
        /// </summary>
        private void noedit_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            if (vm?.IsEditable_List == true)
            {
                vm?.EditCommand?.Execute();
            }
        }

        /// <summary>
        /// Runs the same EditCommand as noedit_MouseLeftButtonDown, but only when edit mode is
        /// already on (IsEdit), so outside edit mode it does nothing.
        /// </summary>
        private void editComplete_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            if (vm?.IsEditable_List == true)
            {
                if (vm?.RefundModel?.IsEdit == true)
                {
                    vm?.EditCommand?.Execute();
                }
                  
            }
               
        }

        /// <summary>
        /// Unlike the pay shortcuts, this path checks neither IsEditable_List nor the query dialog.
        /// </summary>
        private void ButtonEx_Click(object sender, RoutedEventArgs e)
        {
            vm?.PayCommand.Execute();
            txt.Focus();
            txt.SelectAll();
        }

        /// <summary>
        /// In edit mode, the clicked row becomes the only PayList item with IsEdit set, and its
        /// Pay_name is copied to EditName. The row is found through the DataContext of the clicked
        /// element.
        /// </summary>
        private void bdlistPay_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var s = e.Source as FrameworkElement;
            if (s != null)
            {
                var data = s.DataContext as PayList;
                if (data != null && vm.RefundModel.IsEdit)
                {
                    vm.listPayList.ForEach(x => x.IsEdit = false);
                    data.IsEdit = true;
                    vm.RefundModel.EditName = data.Pay_name;
                }
            }
        }

        /// <summary>
        /// Runs before each typed character reaches txt. It only adjusts ShowTip and never sets
        /// e.Handled, so input always goes through. In editable-list mode ShowTip is left
        /// untouched.
        /// </summary>
        private void txt_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (vm != null )
            {
                if (!vm.IsEditable_List)
                {
                    vm.ShowTip = false;
                    //正常支付方式
                    if (vm._isRefundDefaultPay != "0")
                    {
                        vm.ShowTip = true;
                    }
                }

                
            } 

        }

        


        /// <summary>
        /// Attached to payment-method tiles. The clicked element's DataContext goes to
        /// SelectPayWayCommand, the same command the payment quick keys use.
        /// </summary>
        private void bd_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (vm != null)
            {
                var s = e.Source as FrameworkElement;
                if (s != null)
                {

                    vm?.logger?.Info("测试2:");
                    vm.SelectPayWayCommand.Execute(s.DataContext);
                    txt.Focus();
                    txt.SelectAll();
                }
            }

        }

        /// <summary>
        /// Also used by the DelPay shortcut when the list is not editable.
        /// </summary>
        private void clearBtn_Click(object sender, RoutedEventArgs e)
        {
            vm?.ClearPay();
        }
    }
}
