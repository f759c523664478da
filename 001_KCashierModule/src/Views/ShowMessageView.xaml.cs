/*
 * Dialog view that, once loaded, applies AutoControl to its grid, keeps its view model from
 * DataContext and takes keyboard focus. Key presses are looked up by their integer value in the
 * view model's quick-key table before Escape is considered.
 */
using K.CashierModule.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using K.Controls.Controls;
using K.Core.Common;

namespace K.CashierModule.Views
{
    /// <summary> ShowMessageView.xaml 的交互逻辑 </summary>
    public partial class ShowMessageView : UserControl
    {
        private ShowMessageViewModel _vm;

        public ShowMessageView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);

            var vm = this.DataContext as ShowMessageViewModel;
            if (vm != null)
            {
                this._vm = vm;
            }

            // Taking focus lets the control receive key events without a click.
            this.Focusable = true;
            this.Focus();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Alt combinations arrive as Key.System with the real key in SystemKey, so Alt+F4 is
            // looked up as F4.
            Key key = (e.Key == Key.System ? e.SystemKey : e.Key);
            int keyInt = Convert.ToInt32(key);
            if (_vm.QuickKeyValueDictionary.TryGetValue(keyInt, out Action action))
            {
                action?.Invoke();
                // Only quick-key matches are marked handled.
                e.Handled = true;
            }
            else if (key == Key.Escape)
            {
                bool isExec = true;
                // Escape closes only when the save or cancel key text is "Esc" or the close icon
                // is shown.
                if (this._vm.SaveKeyTxt != "Esc" && this._vm.CancelKeyTxt != "Esc" && !_vm.ShowCloseIcon)
                    isExec = false;
                if (isExec)
                    _vm.CloseCmd.Execute();
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
