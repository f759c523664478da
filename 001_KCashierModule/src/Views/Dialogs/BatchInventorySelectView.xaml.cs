/*
 * Keyboard layer for choosing a batch to count. On Loaded it caches the
 * BatchInventorySelectViewModel, takes focus, registers shortcuts with QuickKeyManager and runs
 * LoadCommand with the view. OnPreviewKeyDown routes each key to QuickKeyManager.Exec and marks it
 * handled when an action ran. The arrow shortcuts move the selection through
 * UpDownLeftRightItemCmd with a direction string.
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
    /// BatchInventorySelectView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchInventorySelectView : UserControl
    {
        BatchInventorySelectViewModel vm;
        public BatchInventorySelectView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Alt combinations arrive as Key.System with the real key in SystemKey.
            var eKey = e.Key == Key.System ? e.SystemKey : e.Key;
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(eKey)))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        private void AddKeyAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventorySelectView_Close, () => vm?.CloseCommand.Execute());
            // 回车：开始盘点选中的批次
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventorySelectView_OK, () => vm?.StartInventoryCmd.Execute(vm.BatchListItem?.batch_no));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventorySelectView_Up, () => vm?.UpDownLeftRightItemCmd.Execute("up"));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventorySelectView_Down, () => vm?.UpDownLeftRightItemCmd.Execute("down"));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventorySelectView_Left, () => vm?.UpDownLeftRightItemCmd.Execute("left"));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventorySelectView_Right, () => vm?.UpDownLeftRightItemCmd.Execute("right"));
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is BatchInventorySelectViewModel vm)
            {
                this.vm = vm;
                // The control takes focus so its preview key handler sees keys even before any
                // child element is focused.
                Focusable = true;
                Focus();
                AddKeyAction();
                vm.LoadCommand.Execute(this);
            }
        }
    }
}
