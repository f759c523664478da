/*
 * Keyboard layer for the batch inventory list dialog. On Loaded it takes the
 * BatchInventoryBrowseViewModel from DataContext, gives itself focus, registers its shortcut
 * actions with QuickKeyManager and then runs LoadCommand with the view. Each key press is offered
 * to QuickKeyManager.Exec under this view's type and marked handled when an action ran. The
 * shortcuts either call view-model commands directly or go through SelectState and SelectDay.
 * Those two set the tab flags or a radio button before asking the view model to reload.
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
    /// BatchInventoryBrowseView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchInventoryBrowseView : UserControl
    {
        /// <summary>
        /// Cached view model, assigned in UserControl_Loaded before any shortcut is registered.
        /// </summary>
        BatchInventoryBrowseViewModel vm;
        public BatchInventoryBrowseView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // With Alt held, WPF reports Key.System and puts the real key in SystemKey, so Alt
            // shortcuts are matched on the real key.
            var eKey = e.Key == Key.System ? e.SystemKey : e.Key;
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(eKey)))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        private void AddKeyAction()
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryBrowseView_Close, () => vm?.CloseCommand.Execute());
            // 回车：打开当前页签选中的盘点单
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryBrowseView_OK, () =>
            {
                // The Enter target follows the active tab: the draft tab's selection when
                // IsCheckDraft is true, otherwise the completed tab's. With no selection nothing
                // happens.
                var orderNo = vm?.IsCheckDraft == true ? vm.DraftSelectItem?.order_no : vm?.CompleteSelectItem?.order_no;
                if (!string.IsNullOrEmpty(orderNo))
                {
                    vm.BtnOperationCmd.Execute(orderNo);
                }
            });
            // Toggles the tabs: the draft tab is chosen unless it is already active.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryBrowseView_Switch, () => SelectState(vm?.IsCheckDraft != true));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryBrowseView_Draft, () => SelectState(true));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryBrowseView_Complete, () => SelectState(false));
            // Each date-range shortcut checks its own radio button and passes its code string to
            // DayCheckCmd.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryBrowseView_Today, () => SelectDay(rbToday, "0"));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryBrowseView_Yesterday, () => SelectDay(rbYesterday, "1"));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryBrowseView_Sevendays, () => SelectDay(rbSevendays, "2"));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryBrowseView_Thirtydays, () => SelectDay(rbThirtydays, "3"));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryBrowseView_Add, () => vm?.AddInventoryCmd.Execute());
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryBrowseView_Up, () => vm?.UpDownLeftRightItemCmd.Execute("up"));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryBrowseView_Down, () => vm?.UpDownLeftRightItemCmd.Execute("down"));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryBrowseView_Left, () => vm?.UpDownLeftRightItemCmd.Execute("left"));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryBrowseView_Right, () => vm?.UpDownLeftRightItemCmd.Execute("right"));
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.BatchInventoryBrowseView_CheckStatus, () => vm?.ShowError());
        }

        /// <summary>
        /// 切换草稿/已完成页签并重新加载
        /// </summary>
        private void SelectState(bool draft)
        {
            if (vm == null) return;
            vm.IsCheckDraft = draft;
            // Both flags are set so that exactly one tab is marked before SelectedCommand reloads.
            vm.IsCheckComplete = !draft;
            vm.SelectedCommand.Execute();
        }

        /// <summary>
        /// 选中日期范围并重新加载
        /// </summary>
        private void SelectDay(RadioButton rb, string day)
        {
            // The radio button is checked even when vm is null, so the visible choice always
            // matches the key press.
            rb.IsChecked = true;
            vm?.DayCheckCmd.Execute(day);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is BatchInventoryBrowseViewModel vm)
            {
                this.vm = vm;
                // The control has to hold focus for OnPreviewKeyDown to see keys, because preview
                // events tunnel only along the path to the focused element.
                Focusable = true;
                Focus();
                AddKeyAction();
                vm.LoadCommand.Execute(this);
            }
        }
    }
}
