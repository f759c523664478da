/*
 * Gives the refund card order details dialog its keyboard handling. Escape closes the dialog
 * through the view model. Numeric keys collect a code of at most two digits, and that code is
 * tried against QuickKeyManager after each keystroke. Other keys are tried by key code. Loaded
 * captures the view model from DataContext and registers a reprint quick-key action.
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
    /// OrderRefundCardDetailsView.xaml 的交互逻辑
    /// </summary>
    public partial class OrderRefundCardDetailsView : UserControl
    {
        /// <summary>
        /// Stays null if DataContext is not an OrderRefundCardDetailsViewModel; the handlers below
        /// then do nothing.
        /// </summary>
        private OrderRefundCardDetailsViewModel vm = null;
        /// <summary>
        /// Digit buffer shared across keystrokes; reset on a match, on the second digit, or on any
        /// non-digit key.
        /// </summary>
        private string codeValue = string.Empty;
        private int InputCount = 0;
        public OrderRefundCardDetailsView()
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
            // The value 156 is swapped for SystemKey before the numeric range check.
            if (value == 156)
            {
                value = Convert.ToInt32(e.SystemKey);
            }

            #endregion

            if (e.Key.ToString().Contains("NumPad") || (value >= 34 && value <= 43))
            {
                // Takes the last character of the key name, e.g. "NumPad5" yields "5".
                string tag = e.Key.ToString().Substring(e.Key.ToString().Length - 1, 1);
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
                // Called with key code 0 and the buffered digits; a true result clears the buffer
                // so the next digit starts a new code.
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
            codeValue = "";
            InputCount = 0;
        }
        private void InitViewModel()
        {
            K.Controls.Controls.AutoControl.Apply(grid);

            if (this.DataContext is OrderRefundCardDetailsViewModel vm)
            {
                this.vm = vm;
            }
            // Keyboard focus is needed for OnPreviewKeyDown to see keystrokes.
            this.Focus();
        }

        #region QuickKeyCommand        
        private void LoadAction()
        {
            // Reprint calls the view model's RepeatPrintCmd at the moment the quick key fires.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderRefundCardDetailsView_Reprint,
                () =>
                {
                    vm?.RepeatPrintCmd.Execute();
                });
        }
        #endregion

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            InitViewModel();
            LoadAction();
        }
    }
}
