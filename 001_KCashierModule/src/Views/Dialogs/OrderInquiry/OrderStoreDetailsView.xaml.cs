/*
 * Keyboard handling for the store order details dialog. It closes on Escape, and it pages two
 * views with the arrow keys through PageCmd and PagePayCmd. Digit keys form a code of up to two
 * digits checked with QuickKeyManager after each keystroke. Other keys are checked by key code.
 * When Loaded finds an OrderStoreDetailsViewModel in DataContext, return and reprint quick-key
 * actions are registered against it.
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
    /// OrderStoreDetailsView.xaml 的交互逻辑
    /// </summary>
    public partial class OrderStoreDetailsView : UserControl
    {
        /// <summary>
        /// Assigned only in InitViewModel; null-conditional calls elsewhere cover the time before
        /// that.
        /// </summary>
        private OrderStoreDetailsViewModel vm = null;
        private string codeValue = string.Empty;
        /// <summary>
        /// Number of digits currently buffered, from 0 to 2.
        /// </summary>
        private int InputCount = 0;
        public OrderStoreDetailsView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            #region 键值
            int value = Convert.ToInt32(e.Key);
            if (value == 156)
            {
                // SystemKey replaces the code 156 so that later checks use the underlying key's
                // value.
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
                // Vertical arrows page through PageCmd, horizontal arrows through PagePayCmd; each
                // is handled and returns before any quick-key lookup.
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

            if (e.Key.ToString().Contains("NumPad") || (value >= 34 && value <= 43))
            {
                // The key name's last character is the digit when it parses, e.g. "NumPad9" gives
                // "9".
                string tag = e.Key.ToString().Substring(e.Key.ToString().Length - 1, 1);
                if (int.TryParse(tag, out _))
                {
                    codeValue += tag;
                    InputCount++;
                }
                else
                {
                    // A key name that does not end in a digit clears the buffer before Exec is
                    // called.
                    codeValue = "";
                    InputCount = 0;
                }
                // Digit codes go through Exec with key code 0.
                if (QuickKeyManager.Instance.Exec(this.GetType(), 0, codeValue))
                {
                    codeValue = "";
                    InputCount = 0;
                }
                //按键次数达到2次直接清除缓存
                if (InputCount == 2)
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
            // Clearing here means any non-digit key resets a half-typed code.
            codeValue = "";
            InputCount = 0;
        }
        private void InitViewModel()
        {
            K.Controls.Controls.AutoControl.Apply(grid);

            if (this.DataContext is OrderStoreDetailsViewModel vm)
            {
                this.vm = vm;
                // Registration depends on a matching view model; with any other DataContext no
                // actions exist for this view.
                LoadAction();
            }

            // Focus is needed for OnPreviewKeyDown to receive key presses.
            this.Focus();
        }

        #region QuickKeyCommand        
        private void LoadAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderStoreDetailsView_Return,
                () =>
                {
                    // The return action runs ReturnStoreCmd, and the reprint action runs
                    // RepeatStorePrintCmd.
                    vm?.ReturnStoreCmd.Execute();
                });

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderStoreDetailsView_Reprint,
                () =>
                {
                    vm?.RepeatStorePrintCmd.Execute();
                });
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            InitViewModel();
        }
    }
}
