/*
 * Till settings view: on Loaded it loads the till data and enables the port picker only when cash
 * printing is off. The cash toggle handlers keep the port picker in step as the switch changes.
 * Esc closes the host window and Enter runs the save command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.CashierModule.ViewModels;
using K.Controls.Controls;

namespace K.CashierModule.Views
{
    /// <summary>
    /// TillView.xaml 的交互逻辑
    /// </summary>
    public partial class TillView : UserControl
    {
        public TillView()
        {
            InitializeComponent();
        }

        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            savegrid.Visibility = Visibility.Visible;
            if (DataContext is TillViewModel vm)
            {
                // Sets the picker's starting state from the saved model, since the toggle events
                // only fire when the switch changes.
                combox_Port.IsEnabled = !vm.TillModel.IsPrintCash;
                vm.LoadData();
            }
        }

        /// <summary>
        /// Esc和enter按键功能
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // GetWindow returns null if the view is not hosted in a window, and then nothing
                // happens.
                Window.GetWindow(this)?.Close();
            }
            else if (e.Key == Key.Return)
            {
                if (DataContext is TillViewModel vm)
                {
                    vm.SaveCommand.Execute();
                }
            }

            // The base call still runs after Enter or Esc, because the event is not marked
            // handled.
            base.OnPreviewKeyDown(e);
        }

        private void togglecash_Checked(object sender, RoutedEventArgs e)
        {
            // Checked can fire while the XAML is still being loaded, before combox_Port is
            // assigned, and this check skips that case.
            if (combox_Port != null)
            {
                if (DataContext is TillViewModel vm)
                {
                    combox_Port.IsEnabled = false;
                    // Turning cash printing on clears the port to the localized "none" label, so
                    // no stale port stays saved.
                    vm.TillModel.Port = K.Controls.Properties.Lang.label_none;
                }
            }
        }

        private void togglecash_Unchecked(object sender, RoutedEventArgs e)
        {
            if (combox_Port != null)
            {
                combox_Port.IsEnabled = true;
            }
        }
    }
}
