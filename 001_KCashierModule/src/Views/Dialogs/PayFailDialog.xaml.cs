/*
 * Code-behind for a payment-failure notice. On load it stores the PayFailDialogViewModel and takes
 * keyboard focus, so Escape reaches OnPreviewKeyDown. There Escape runs the view model's
 * OkCommand, the same acknowledgement as the button.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for PayFailDialog.xaml
    /// </summary>
    public partial class PayFailDialog : UserControl
    {
        private PayFailDialogViewModel vm;

        public PayFailDialog()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                vm?.OkCommand.Execute();
            }
            base.OnPreviewKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (DataContext is PayFailDialogViewModel viewModel)
            {
                vm = viewModel;
                Focusable = true;
                Focus();
                // When shortcut keys are on, the button caption also shows the Esc hint.
                if (GlobalClass.IsOpenShortKey)
                {
                    btnKnow.Text = "我知道了 Esc";
                }
            }
        }
    }
}
