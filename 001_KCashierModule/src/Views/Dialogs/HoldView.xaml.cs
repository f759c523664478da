/*
 * Shows held orders and drives them from the keyboard. On Loaded, when the DataContext is a
 * HoldViewModel, it focuses itself, runs LoadCmd with the view and then registers the shortcuts in
 * loadAction. OnPreviewKeyDown hands each key to QuickKeyManager.Exec. The close button and the
 * close shortcut both call HoldViewModel.Close directly, and the page shortcuts reuse the
 * pagination controls' click handlers.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Definition;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// HoldView.xaml 的交互逻辑
    /// </summary>
    public partial class HoldView : UserControl
    {
        public HoldView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is HoldViewModel vm)
            {
                Focusable = true;
                Focus();
                vm.LoadCmd.Execute(this);
                loadAction(vm);
            }
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            (DataContext as HoldViewModel)?.Close();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(e.Key)))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Esc closes the dialog, Up and Down move through the held orders, Enter takes the chosen one back;
        /// Left and Right turn the orders' page, W and S the chosen order's lines.
        /// </summary>
        private void loadAction(HoldViewModel vm)
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.HoldView_Close, delegate { vm.Close(); });
            // The direction is written to hotOperate before UpDownItemCmd runs, so the command
            // reads it from the view model rather than from a parameter.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.HoldView_Up, delegate { vm.hotOperate = "up"; vm.UpDownItemCmd.Execute(); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.HoldView_Down, delegate { vm.hotOperate = "down"; vm.UpDownItemCmd.Execute(); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.HoldView_Restore, delegate { vm.RestoreCommand.Execute(); });
            // The pagination controls' click handlers are called directly with a null sender and
            // null arguments, so the keys page exactly as the buttons do.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.HoldView_Left, delegate { paginationOrder.ButtonPrev_OnClick(null, null); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.HoldView_Right, delegate { paginationOrder.ButtonNext_OnClick(null, null); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.HoldView_DetailUp, delegate { paginationDetail.ButtonPrev_OnClick(null, null); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.HoldView_DetailDown, delegate { paginationDetail.ButtonNext_OnClick(null, null); });
        }
    }
}
