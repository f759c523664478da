/*
 * Keyboard handling for the retail order details dialog. Escape closes it, and Up/Down and
 * Left/Right page through two views via PageCmd and PagePayCmd. All of these keys are consumed
 * before quick-key processing. Digit keys accumulate a code of up to two digits that is tried
 * against QuickKeyManager after each digit, and other keys are tried by key code. Loaded reads the
 * view model from DataContext and registers return, reprint and gift-coupon reprint actions only
 * when it matches.
 */
using K.CashierModule.ViewModels.Dialogs.OrderInquiry;
using K.Core.Definition;
using System;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs.OrderInquiry
{
    /// <summary>
    /// OrderRetailDetailsView.xaml 的交互逻辑
    /// </summary>
    public partial class OrderRetailDetailsView : UserControl
    {
        private OrderRetailDetailsViewModel vm = null;
        private string codeValue = string.Empty;
        private int InputCount = 0;
        public OrderRetailDetailsView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            #region 键值
            // A key code of 156 is replaced by SystemKey; this happens before the Escape and arrow
            // checks, which compare e.Key itself.
            int value = Convert.ToInt32(e.Key);
            if (value == 156)
            {
                value = Convert.ToInt32(e.SystemKey);
            }
            if (e.Key == Key.Escape)
            {
                vm?.CloseCmd.Execute();
                e.Handled = true;
                return;
            }
            if (e.Key == Key.Up)
            {
                // Up and Down page through PageCmd with "up" and "down"; the event is marked
                // handled so the arrow press goes no further.
                vm?.PageCmd.Execute("up");
                e.Handled = true;
                return;
            }
            if (e.Key == Key.Down)
            {
                vm?.PageCmd.Execute("down");
                e.Handled = true;
                return;
            }
            if (e.Key == Key.Left)
            {
                // Left and Right go to the separate PagePayCmd with "left" and "right".
                vm?.PagePayCmd.Execute("left");
                e.Handled = true;
                return;
            }
            if (e.Key == Key.Right)
            {
                vm?.PagePayCmd.Execute("right");
                e.Handled = true;
                return;
            }
            #endregion

            // Arrow keys never reach this point because each one returns above.
            if (e.Key.ToString().Contains("NumPad") || (value >= 34 && value <= 43))
            {
                string tag = e.Key.ToString().Substring(e.Key.ToString().Length - 1, 1);
                if (int.TryParse(tag, out _))
                {
                    // Example: NumPad4 appends "4" and makes InputCount 1; Exec is then tried with
                    // "4".
                    codeValue += tag;
                    InputCount++;
                }
                else
                {
                    codeValue = "";
                    InputCount = 0;
                }
                // A true result ends the current code so the next digit starts afresh.
                if (QuickKeyManager.Instance.Exec(this.GetType(), 0, codeValue))
                {
                    codeValue = "";
                    InputCount = 0;
                }
                //按键次数达到2次直接清除缓存
                if (InputCount==2)
                {
                    codeValue = "";
                    InputCount = 0;
                }
                return;
            }
            else if (QuickKeyManager.Instance.Exec(this.GetType(), value, null))
            {
                e.Handled = true;
            }
            // Any non-digit key breaks a partly typed code.
            codeValue = "";
            InputCount = 0;
        }
        private void InitViewModel()
        {
            K.Controls.Controls.AutoControl.Apply(grid);

            if (this.DataContext is OrderRetailDetailsViewModel vm)
            {
                this.vm = vm;
                // Actions are registered only when DataContext is the expected view model type;
                // otherwise no quick-key actions are added.
                LoadAction();
            }
            // Focus is taken even without a matching view model, so keys are still routed here.
            this.Focus();
        }

        #region QuickKeyCommand        
        private void LoadAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderRetailDetailsView_ReturnGoods,
                () =>
                {
                    // Each action calls through vm?. so it does nothing while vm is null.
                    vm?.ReturnGoodsCmd.Execute();
                });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderRetailDetailsView_Reprint,
                () =>
                {
                    vm?.RepeatPrintCmd.Execute();
                });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderRetailDetailsView_ReprintGiftCoupon,
                () =>
                {
                    vm?.RepeatPrintGiftCouponCmd.Execute();
                });
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // LoadAction is reached through InitViewModel only.
            InitViewModel();
        }
    }
}
