/*
 * Dialog code-behind that focuses a text box on load and, on Return while that box is in Tel input
 * mode, passes the box's text to the view model's EnterCommand.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
 
    public partial class PaySuccessDialog : UserControl
    {
        public PaySuccessDialog()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (this.DataContext is PaySuccessDialogViewModel viewModel)
            {
                if (txt.InputType == TextBoxExInputType.Tel && e.Key == Key.Return)
                {
                    viewModel.EnterCommand.Execute(txt.Text);
                }
            }
            // The event is not marked handled here, so base handling and routing continue after
            // the command runs.
            base.OnPreviewKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            txt.Focus();
        }
    }
}
