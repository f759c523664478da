/*
 * Handles keyboard and typed input for one batch inventory order. On Loaded it caches the view
 * model, registers shortcuts with QuickKeyManager, runs LoadCommand and focuses the query box.
 * Keys go to QuickKeyManager only while the box is empty, except Enter and Escape. Text typed in
 * the box is passed to EnterCommand with a "#`0" suffix, and the box is then cleared. Editing and
 * deleting lines are blocked while CashierModel.State is "2"; UpdateNumber opens
 * ModifySaleItemView for the checked line.
 */
using J.Wpf.Services.Dialogs;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Definition;
using K.Core.Tools;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// BatchInventoryDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchInventoryDetailView : UserControl
    {
        BatchInventoryDetailViewModel vm;
        public BatchInventoryDetailView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            var eKey = e.Key == Key.System ? e.SystemKey : e.Key;
            // 输入框里已有字符时，字母键留给输入框（条码、编码），回车与 Esc 仍走快捷键
            if ((string.IsNullOrEmpty(txtQuery.Text) || eKey == Key.Enter || eKey == Key.Escape)
                && QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(eKey)))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        private void AddKeyAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryDetailView_Close, () => vm?.CloseCommand.Execute());
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryDetailView_Sure, EnterQuery);
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryDetailView_QueryItem, () => vm?.QueryItemCommand.Execute());
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryDetailView_UpdateNumber, UpdateNumber);
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryDetailView_DeleteItem, () =>
            {
                // When vm is null the State comparison is true, but the null-conditional call does
                // nothing.
                if (vm?.CashierModel.State != "2") vm?.DeleteItemCommand.Execute();
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryDetailView_Up, () => vm?.UpItemCommand.Execute());
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryDetailView_Down, () => vm?.DownItemCommand.Execute());
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryDetailView_OrderDelete, () => vm?.DeleOrderCommand.Execute());
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryDetailView_Complete, () => vm?.CompleteCommand.Execute());
        }

        /// <summary>
        /// 改数量：选中行打开数量修改框
        /// </summary>
        private void UpdateNumber()
        {
            // Only the first checked line is edited, even if several lines are checked.
            var item = vm?.CashierModel.SaleItemList.FirstOrDefault(o => o.IsCheck);
            // Returns without opening a dialog when no line is checked, the order is in state "2"
            // or loading is showing.
            if (item == null || vm.CashierModel.State == "2" || vm.CashierModel.ShowLoading == Visibility.Visible) return;
            // The line is serialised to JSON and passed through CommHelper with the true flag
            // before it goes into the parameter string.
            var json = CommHelper.ReplaceOrRestoreExceptionString(JsonConvert.SerializeObject(item), true);
            // Whatever the dialog result, focus returns to the query box so typing can continue.
            vm.dialogService.ShowDialog(nameof(ModifySaleItemView), new DialogParameters($"row={item.Row}&type=q&json={json}&page=inventory"), dr => txtQuery.Focus());
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is BatchInventoryDetailViewModel vm)
            {
                this.vm = vm;
                AddKeyAction();
                vm.LoadCommand.Execute(this);
                // Focus moves to txtQuery last, after LoadCommand has run.
                txtQuery.Focus();
            }
        }

        /// <summary>
        /// 回车：输入的条码交给盘点单（"条码#`0"，0 为手输）
        /// </summary>
        private void txtQuery_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                EnterQuery();
            }
        }

        private void EnterQuery()
        {
            if (vm != null && !string.IsNullOrWhiteSpace(txtQuery.Text))
            {
                vm.EnterCommand.Execute(txtQuery.Text + "#`0");
            }
            // The box is cleared even when nothing was sent, for example on whitespace-only input.
            txtQuery.Clear();
        }
    }
}
