/*
 * Shows a save or confirm dialog whose shortcut keys come from the view model as key name strings.
 * On load it applies AutoControl to the grid and makes the visible Cancel and Save buttons the
 * Escape and Enter buttons. It then keeps the view model and takes focus so presses reach
 * OnPreviewKeyDown.
 */
using K.Core.Definition;
using K.CashierModule.ViewModels;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using K.Controls.Controls;
using System.Windows;

namespace K.CashierModule.Views
{
    /// <summary>
    /// PosSaveView.xaml 的交互逻辑
    /// </summary>
    public partial class PosSaveView : UserControl
    {
        public PosSaveView()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (Btn_Cancel.Visibility == Visibility.Visible) { Btn_Cancel.IsCancel = true; }
            if (Btn_Save.Visibility == Visibility.Visible) { Btn_Save.IsDefault = true; }
            if (this.DataContext is PosSaveViewModel vm)
            {
                this.vm = vm;
            }
            this.Focusable = true;
            this.Focus();
        }

        private PosSaveViewModel vm;

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Names are normalized to the view model's strings: Key.Enter prints as Return, so it
            // becomes Enter, and Escape becomes Esc.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            string keyStr = key.ToString();
            if (keyStr == "Return")
            {
                keyStr = "Enter";
            }

            if (keyStr == "Escape")
            {
                keyStr = "Esc";
            }

            // The checks are independent, so a key matching several visible buttons runs each
            // command; with no view model nothing matches.
            if (keyStr == vm?.CancelKey && Btn_Cancel.IsVisible)
            {
                vm?.CloseCmd.Execute(null);
                e.Handled = true;
            }
            if (keyStr == vm?.KeyTxt && Btn_OK.IsVisible)
            {
                vm?.SaveCmd.Execute();
                e.Handled = true;
            }
            if (keyStr == vm?.SaveKey && Btn_Save.IsVisible)
            {
                vm?.SaveCmd.Execute();
                e.Handled = true;
            }
            if(keyStr == "Enter" && Btn_Timer.IsVisible)
            {
                // With the timer button shown, Enter closes with the argument "yes" instead of
                // null.
                vm?.CloseCmd.Execute("yes");
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// 绑定按键
        /// </summary>
        private void loadAction()
        {
            // The lambda reads the vm field when the quick key fires, so it does nothing until
            // Loaded has stored a view model.
            QuickKeyManager.Instance.AddKeyOperate(K.Core.Definition.QuickKeyDefined.PosSaveView_Close, () =>
            {
                vm?.CloseMethod(null);
            });
        }
    }
}
