/*
 * On load, applies AutoControl to the grid, takes focus and runs LoadCmd with this control as the
 * argument; any other DataContext type skips loading.
 */
using System.Windows;
using System.Windows.Controls;
using K.Controls.Controls;
using K.CashierModule.ViewModels.Dialogs.Take;

namespace K.CashierModule.Views.Dialogs.Take
{
    /// <summary>
    /// RefundCauseDialog.xaml 的交互逻辑
    /// </summary>
    public partial class RefundCauseDialog : UserControl
    {
        public RefundCauseDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗口载入事件
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            this.Focus();
            (this.DataContext as RefundCauseDialogViewModel)?.LoadCmd.Execute(this);
        }
    }
}
