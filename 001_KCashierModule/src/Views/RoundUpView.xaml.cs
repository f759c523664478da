/*
 * Binds two quick keys to this view's model. On load it stores the RoundUpViewModel from
 * DataContext and registers Cancel and OK actions that run its CloseCommand and OKCommand. Key
 * presses previewed here go to QuickKeyManager under this view's type and are marked handled when
 * an action ran.
 */
using K.CashierModule.ViewModels;
using K.CashierModule.Views;
using K.Core.Definition;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views
{
    /// <summary>
    /// RoundUpView.xaml 的交互逻辑
    /// </summary>
    public partial class RoundUpView : UserControl
    {
        private RoundUpViewModel vm;
        public RoundUpView()
        {
            InitializeComponent();
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Unlike ReprintView, the raw Key is used, so keys pressed with Alt arrive as
            // Key.System.
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key)))
            {
                e.Handled = true;
            }
        }
        private void Ctrl_Loaded(object sender, RoutedEventArgs e)
        {
            RoundUpViewModel vm = this.DataContext as RoundUpViewModel;
            if (vm != null)
            {
                this.vm = vm;
                AddKeyAction();
                // The UserControl takes focus itself, so key presses route through it and reach
                // OnPreviewKeyDown.
                this.Focusable = true;
                this.Focus();
            }
        }
        private void AddKeyAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RoundUpView_Cancel, () =>
            {
                vm?.CloseCommand.Execute();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RoundUpView_OK, () =>
            {
                vm?.OKCommand.Execute();
            });
        }
    }
}
