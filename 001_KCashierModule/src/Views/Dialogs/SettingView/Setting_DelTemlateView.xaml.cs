/*
 * Code-behind for a template-deletion dialog. When loaded, it keeps the view model from its
 * DataContext, runs the view model's load command and asks for keyboard focus. After that, Escape
 * runs the view model's return command, and clicking a check box flips the IsCheck flag of the
 * TemlateInfo row it belongs to.
 */
using K.Controls.Controls;
using K.CashierModule.Models;
using K.CashierModule.ViewModels.Dialogs.SettingView;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs.SettingView
{
    public partial class Setting_DelTemlateView : UserControl
    {
        /// <summary>
        /// Stays null until Self_Loaded finds a matching DataContext, so Escape pressed before then
        /// does nothing.
        /// </summary>
        Setting_DelTemlateViewModel vm = null;

        public Setting_DelTemlateView()
        {
            InitializeComponent();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // While Alt is held, WPF reports Key.System and puts the real key in SystemKey, so
            // reading it here lets Alt+Escape count as Escape.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            switch (key)
            {
                case Key.Escape:
                    vm?.ReturnCmd.Execute();
                    e.Handled = true;
                    break;
                default:
                    break;
            }

            base.OnKeyDown(e);
        }

        private void Self_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is Setting_DelTemlateViewModel vm)
            {
                this.vm = vm;
                vm.LoadCmd.Execute();

                grid.Apply();
                // Focus is requested so that key presses can be routed to this control's
                // OnKeyDown.
                this.Focus();
            }
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            if(sender is FrameworkElement fe)
            {
                if(fe.DataContext is TemlateInfo info)
                {
                    // The flag is flipped from the row's data rather than read from the check box,
                    // so each click changes it exactly once.
                    info.IsCheck = !info.IsCheck;
                }
            }
        }

        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
