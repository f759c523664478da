/*
 * Runs a member lookup dialog. On load it focuses the query box and selects its text, then binds
 * hotkeys for close, query or confirm, moving the selection and toggling the keyboard. It queries
 * at once when the model's IsQuery flag is set. queriedText remembers the last text that Enter
 * sent, so a repeated Enter confirms instead of querying again.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Definition;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// QueryVipNewView.xaml 的交互逻辑
    /// </summary>
    public partial class QueryVipNewView : UserControl
    {
        public QueryVipNewView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is QueryVipNewViewModel vm)
            {
                txt.Focus();
                txt.SelectAll();
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipNewView_Close, () => vm.CloseCommand.Execute());
                // 回车：新输入的号码先查询；查到多位会员时，再按回车确认选中的一位
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipNewView_Ok, () =>
                {
                    // Confirming needs both an unchanged text and a checked member. If the text
                    // changed or no member is checked, Enter queries again.
                    if (vm.QueryVipModel.QueryText == queriedText && vm.QueryVipModel.Vips.Any(o => o.Check))
                    {
                        vm.OKCommand.Execute();
                        return;
                    }
                    // The text is recorded before the query runs, so the next Enter with the same
                    // text and a checked member confirms.
                    queriedText = vm.QueryVipModel.QueryText;
                    vm.QueryVipCommand.Execute();
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipNewView_Up, () => UpDown(vm, -1));
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipNewView_Down, () => UpDown(vm, 1));
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipNewView_KeyborderSwitch, () => vm.KeyborderOperater(!vm.QueryVipModel.ShowKeyborder));
                // isquery：带入的 code 打开即查
                if (vm.QueryVipModel.IsQuery) vm.QueryVip();
            }
        }

        /// <summary>
        /// 最近一次回车查询的号码
        /// </summary>
        private string queriedText;

        /// <summary>
        /// 上下键在查到的会员中移动选中
        /// </summary>
        private void UpDown(QueryVipNewViewModel vm, int step)
        {
            var vips = vm.QueryVipModel.Vips;
            // With no member checked, IndexOf(null) gives -1, so Down lands on index 0 and Up on
            // -2, which the range check drops. For example, with the third of five members
            // checked, Up selects index 1.
            var index = vips.IndexOf(vips.FirstOrDefault(o => o.Check)) + step;
            if (index >= 0 && index < vips.Count)
            {
                vm.SelectCommand.Execute(vips[index]);
            }
        }

        /// <summary>
        /// 快捷键按 QuickKeyManager（Esc 关闭、回车查询/确认、上下选会员、F10 键盘）
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Keys pressed with Alt arrive as Key.System with the real key in SystemKey, so that
            // key is used for the lookup.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(key)))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
