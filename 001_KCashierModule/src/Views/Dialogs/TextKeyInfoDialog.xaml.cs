/*
 * Sizes the dialog's grid on load and gives the view model an action that focuses the text box and
 * selects its text. It runs that action once, so typing replaces what is there, and the view model
 * can run it again later.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// TextKeyInfoDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TextKeyInfoDialog : UserControl
    {
        public TextKeyInfoDialog()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is TextKeyInfoDialogViewModel vm)
            {
                vm.txtFocusAction = () => { txt.Focus(); txt.SelectAll(); };
                vm.txtFocusAction();
            }
        }
    }
}
