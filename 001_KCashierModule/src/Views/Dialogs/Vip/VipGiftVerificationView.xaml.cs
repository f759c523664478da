/*
 * Lists a member's gift vouchers for redemption. On load it hands itself to the view model, binds
 * Enter to the select command and the redeem key to the pay command, and focuses itself. Up and
 * Down move the view model's cursor directly, and other keys go to QuickKeyManager. A mouse click
 * makes the clicked voucher the only checked one and then selects it.
 */
using K.CashierModule.Models.Dialogs.Vip;
using K.CashierModule.ViewModels.Dialogs.Vip;
using K.Controls.Controls;
using K.Core.Definition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs.Vip
{
    /// <summary>
    /// VipGiftVerificationView.xaml 的交互逻辑
    /// </summary>
    public partial class VipGiftVerificationView : UserControl
    {
        public VipGiftVerificationView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is VipGiftVerificationViewModel vm)
            {
                vm.LoadView(this);
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipGiftVerificationView_Enter, () => vm.SelectCommand.Execute());
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipGiftVerificationView_Verification, () => vm.PayCommand.Execute(null));
                Focusable = true;
                Focus();
            }
        }

        /// <summary>
        /// 上下键移动光标，其他键按快捷键（回车选中/取消当前券，F1 核销）
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (DataContext is VipGiftVerificationViewModel vm)
            {
                if (e.Key == Key.Up || e.Key == Key.Down)
                {
                    // The direction goes through hotOperate, which is set just before UpDownAction
                    // runs with no argument.
                    vm.hotOperate = e.Key == Key.Up ? "up" : "down";
                    vm.UpDownAction();
                }
                else
                {
                    // 回车选中/取消当前券，F1 核销（QuickKeyManager）
                    QuickKeyManager.Instance.Exec(GetType(), System.Convert.ToInt32(e.Key));
                }
            }
            // The event is never marked handled here, so keys still reach focused child controls
            // after any hotkey action has run.
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// 点选一张券：光标移到该券并选中/取消
        /// </summary>
        private void item_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is VipGiftVerificationViewModel vm && (sender as FrameworkElement)?.DataContext is VipGift gift)
            {
                // Every voucher is unchecked before the clicked one is checked, so exactly one is
                // checked when SelectCommand runs.
                foreach (var g in vm.VipGiftVerificationModel.VipGiftList) g.Check = false;
                gift.Check = true;
                vm.SelectCommand.Execute();
            }
        }
    }
}
