/*
 * Dialog view that, once loaded, takes its MessageDialogViewModel from DataContext, grabs keyboard
 * focus, and maps Escape to the close command and Enter to the save command when the matching
 * button text is non-empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.SystemInitModule.ViewModels;
using K.Controls.Controls;

namespace K.SystemInitModule.Views
{
    /// <summary>
    /// MessageDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MessageDialog : UserControl
    {
        /// <summary>
        /// Stays null until Loaded finds the view model, so key presses before then do nothing.
        /// </summary>
        MessageDialogViewModel vm;
        public MessageDialog()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            MessageDialogViewModel vmo = DataContext as MessageDialogViewModel;
            if (vmo != null)
            {
                this.vm = vmo;
                this.Focusable = true;
                // Focus lets this control receive the preview key events handled below.
                this.Focus();
            } 
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {            
            // Keys pressed with Alt arrive as Key.System, with the real key in SystemKey.
            Key key = (e.Key == Key.System ? e.SystemKey : e.Key);
            if (!string.IsNullOrEmpty(vm?.CancelText) && key == Key.Escape)
            {
                vm.CloseCmd.Execute();
            }
            if (!string.IsNullOrEmpty(vm?.SaveText) && key == Key.Return)
            {
                vm.SaveCmd.Execute();
            }
            // The event is never marked handled, so child controls still receive the key.
            base.OnPreviewKeyDown(e);
        }
    }
}
