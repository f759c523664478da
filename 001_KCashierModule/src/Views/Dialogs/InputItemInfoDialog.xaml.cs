/*
 * On Loaded it applies AutoControl to grid. When the DataContext is an
 * InputItemInfoDialogViewModel, it focuses txt, selects its text and runs LoadCmd with the view.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// InputItemInfoDialog.xaml 的交互逻辑
    /// </summary>
    public partial class InputItemInfoDialog : UserControl
    {
        public InputItemInfoDialog()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is InputItemInfoDialogViewModel vm)
            {
                txt.Focus();
                // Selecting all lets typed input replace the current text.
                txt.SelectAll();
                vm.LoadCmd.Execute(this);
            }
        }
    }
}
