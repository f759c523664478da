/*
 * Handles keyboard input for the recharge order details dialog. Escape runs the view model's close
 * command. Digit keys build a code of up to two digits, and that code is offered to
 * QuickKeyManager after each digit. Any other key is passed to QuickKeyManager by its key code. On
 * Loaded the view model is taken from DataContext, and two quick-key actions that call its
 * commands are registered.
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
    /// OrderRechargeDetailsView.xaml 的交互逻辑
    /// </summary>
    public partial class OrderRechargeDetailsView : UserControl
    {
        /// <summary>
        /// Null until Loaded finds a matching DataContext; every use goes through ?. so keys
        /// pressed before that do nothing.
        /// </summary>
        private OrderRechargeDetailsViewModel vm = null;
        private string codeValue = string.Empty;
        /// <summary>
        /// Counts the digits held in codeValue; the buffer is cleared as soon as it reaches 2.
        /// </summary>
        private int InputCount = 0;
        public OrderRechargeDetailsView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            #region 键值 
            if (e.Key == Key.Escape)
            {
                vm?.CloseCmd.Execute();
                e.Handled = true;
                return;
            }
            int value = Convert.ToInt32(e.Key);
            // A key code of 156 is replaced by the SystemKey value, so the range test and the Exec
            // lookup below use that value instead.
            if (value == 156)
            {
                value = Convert.ToInt32(e.SystemKey);
            } 
             
            #endregion

            // Example: NumPad7 then NumPad3 calls Exec with "7" and then "73"; if neither returns
            // true, the count of 2 clears the buffer, so codes never exceed two digits. This
            // branch returns without marking the event handled.
            if (e.Key.ToString().Contains("NumPad") || (value >= 34 && value <= 43))
            {
                string tag = e.Key.ToString().Substring(e.Key.ToString().Length - 1, 1);
                // A key name whose last character is not a digit resets the buffer, and Exec is
                // then still called with the empty string.
                if (int.TryParse(tag, out _))
                {
                    codeValue += tag;
                    InputCount++;
                }
                else
                {
                    codeValue = "";
                    InputCount = 0;
                }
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
            // Reached by every non-digit key, so the digits of a code must be typed back to back.
            codeValue = "";
            InputCount = 0;
        }
        private void InitViewModel()
        {
            K.Controls.Controls.AutoControl.Apply(grid);

            // The pattern variable shadows the field, hence the explicit this.vm assignment.
            if (this.DataContext is OrderRechargeDetailsViewModel vm)
            {
                this.vm = vm;
            }
            // Focus lets this control receive the preview key events handled above.
            this.Focus();
        }

        #region QuickKeyCommand        
        private void LoadAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderRechargeDetailsView_Reprint,
                () =>
                {
                    vm?.RepeatPrintCmd.Execute();
                });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderRechargeDetailsView_BackChange,
                () =>
                {
                    // Back-change runs only while the data model shows the VIP change button; a
                    // null vm counts as false.
                    if (vm?.DataModel.ShowVipChangeBtn ?? false)
                        vm?.VipBackChangeCmd.Execute();
                });
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The lambdas read the vm field when they run, not when they are registered, so they
            // see the view model assigned here.
            InitViewModel();
            LoadAction();
        }
    }
}
