/*
 * Maps keys to view-model actions and filters numeric input for a debt-repayment dialog. Keys are
 * caught in the preview (tunnelling) phase, so Return, Escape, F10, Up and Down act before the
 * focused text box sees them. None of them is marked handled, so they still reach that text box.
 */
using K.CashierModule.ViewModels.Dialogs.DebtPending;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs.DebtPending
{
    /// <summary>
    /// VipDebtRepaymentView.xaml 的交互逻辑
    /// </summary>
    public partial class VipDebtRepaymentView : UserControl
    {

        VipDebtRepaymentViewModel _vm;
        public VipDebtRepaymentView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);

            this.Focusable = true;
            this.Focus();

            if (DataContext is VipDebtRepaymentViewModel vm)
            {
                // The key handler calls _vm without a check, so it depends on this assignment
                // having run.
                _vm = vm;
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            var key = (e.Key == Key.System ? e.SystemKey : e.Key);
            if (key == Key.Return)
            {
                _vm.RepaymentMethod();
                
            }
            else if (key == Key.Escape)
            {
                _vm.ReturnCmd.Execute();
            }
            else if (key == Key.F10)
            { 
                _vm.ChangeCmd.Execute("0");
            }
            else if (key == Key.Up)
            {
                // Up and Down step the pager by calling its click handlers directly with a null
                // sender and null args.
                pagination.ButtonPrev_OnClick(null, null);
            }
            else if (key == Key.Down)
            {
                pagination.ButtonNext_OnClick(null, null);
            }
        }
 
        private void textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (textbox.IsError)
            {
                textbox.IsError = false;
            }
        }

        private void textbox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string Value = this.textbox.Text;
            // When all the text is selected, the typed text replaces it, so only the new input is
            // checked. For example, "12.5" fully selected plus "7" checks "7"; otherwise it checks
            // "12.57". The input is always appended at the end for this check.
            if (this.textbox.SelectedText.Length == Value.Length)
            {
                Value = "";
            }
            if (!ValidatorHelper.ValidateDecimal_100Million(Value + e.Text))
            {
                // Marking the event handled drops the typed characters.
                e.Handled = true;
            }
        }
    }
}
