/*
 * Shows a plan's details read-only. On load it sizes the grid, takes keyboard focus and binds two
 * hotkeys that both run the view model's close command. Every key pressed while the view has focus
 * is offered to QuickKeyManager under this view's type.
 */
using K.CashierModule.ViewModels.Dialogs.Recharge;
using K.Controls.Controls;
using K.Core.Definition;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// PlanDetailsView.xaml 的交互逻辑
    /// </summary>
    public partial class PlanDetailsView : UserControl
    {
        public PlanDetailsView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is PlanDetailsViewModel vm)
            {
                Focusable = true;
                Focus();
                // Esc 退出、回车确认：明细只看不改，两者都关闭
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PlanDetailsView_Close, delegate { vm.CloseCommand.Execute(); });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.PlanDetailsView_Ok, delegate { vm.CloseCommand.Execute(); });
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // The lookup uses this view's type and the key's integer value. A true result marks
            // the key handled, so handlers that skip handled events do not get it, while base
            // handling still runs.
            if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(e.Key)))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
