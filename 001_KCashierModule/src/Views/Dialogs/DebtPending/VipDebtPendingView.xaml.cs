/*
 * Code-behind for a VIP debt-pending dialog that maps keys to view model actions and filters
 * amount entry. On load it takes the view model from DataContext and runs its load command. The
 * key and text handlers use the stored reference, so they depend on Loaded having found that view
 * model first.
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
    /// VipDebtPendingView.xaml 的交互逻辑
    /// </summary>
    public partial class VipDebtPendingView : UserControl
    {
        #region Member
        private VipDebtPendingViewModel _vm;
        #endregion
        /// <summary>
        /// 默认无参数构造函数
        /// </summary>
        public VipDebtPendingView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            if (this.DataContext is VipDebtPendingViewModel vipDebtPendingViewModel)
            {
                this._vm = vipDebtPendingViewModel;
                vipDebtPendingViewModel.LoadCmd.Execute(this);

            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Alt combinations and F10 arrive as Key.System with the real key in SystemKey, so
            // this unwrapping is what lets the F10 branch match.
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (key == Key.Enter)
            {
                this._vm.DebtPendingMethod();
            }
            else if (key == Key.Escape)
            {
                this._vm.ReturnCmd.Execute();
            }
            else if (key == Key.F10)
            {
                this._vm.ChangeCmd.Execute();
            }
        }

        private void textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            _vm.IsError = false;
        }

        private void textbox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string lastVal = this.textbox.Text;
            // When the whole text is selected, typed input replaces it, so the candidate is just
            // e.Text; e.g. "12" fully selected plus "5" is checked as "5", not "125".
            if (this.textbox.SelectedText.Length == lastVal.Length)
            {
                lastVal = "";
            }
            if (!ValidatorHelper.ValidateDecimal_100Million(lastVal + e.Text))
            {
                // Marking the event handled drops the keystroke, so text that fails the decimal
                // check never reaches the box.
                e.Handled = true;
            }
        }
    }
}
