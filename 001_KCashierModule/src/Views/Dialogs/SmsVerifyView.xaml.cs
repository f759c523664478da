/*
 * Code-entry dialog view that focuses the code box once loaded, lets only digits be typed into it,
 * and maps Enter to the view model's verify or retry command.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    public partial class SmsVerifyView : UserControl
    {
        public SmsVerifyView()
        {
            InitializeComponent();
        }

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            textCode.Focus();
        }

        void textCode_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern also matches empty text; any non-digit character marks the event
            // handled, so it never reaches the box.
            if (Regex.IsMatch(e.Text, "^[0-9]*$") == false)
            {
                e.Handled = true;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            var vm = DataContext as SmsVerifyViewModel;
            // Keys are ignored when the DataContext is not an SmsVerifyViewModel.
            if (vm == null)
                return;

            // Enter verifies while ShowExpired is false and retries once it is true.
            if (e.Key == Key.Enter && vm.ShowExpired == false)
                vm?.VerifyCmd.Execute();
            else if (e.Key == Key.Enter && vm.ShowExpired == true)
                vm?.RetryCmd.Execute();
        }
    }
}
