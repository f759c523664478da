/*
 * Drives a member query dialog that has a detail mode and a list mode. On load it focuses the
 * query box and binds hotkeys for close, recharge, password change, member edit, renewal, adding a
 * member, query or confirm, list moves and page turns. It queries at once when a code was passed
 * in. UpDown and Turn act only while the list is shown, and each first selects the page's first
 * member when the chosen member is not in the list.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Controls.Tools;
using K.Core.Definition;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// QueryVipView.xaml 的交互逻辑
    /// </summary>
    public partial class QueryVipView : UserControl
    {
        public QueryVipView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is QueryVipViewModel vm)
            {
                txt.Focus();
                txt.SelectAll();
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipView_Close, () => vm.CloseCommand.Execute());
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipView_Recharge, () => vm.GoRechargeCmd.Execute());
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipView_Modify, () => vm.OpenModifyPasswordCmd.Execute());
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipView_ModifyVIP, () => vm.ModifyVipCmd.Execute());
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipView_Renewal, () => vm.OpenRenewalCmd.Execute());
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipView_AddVIP, () => vm.AddVipCommand.Execute());
                // 回车：新输入的号码先查询；已查到的会员（详情或列表中选中的一位）再按回车确认
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipView_Query, () =>
                {
                    var m = vm.QueryVipModel;
                    // Enter confirms only when the text equals the last queried text, the enter
                    // option is shown, and a member is chosen that is either shown in detail or
                    // part of the list. Otherwise it queries again.
                    if (m.QueryText == vm.LastTimeStr && m.IsShowEnter && m.Vip != null && (m.IsShowDetail || m.Vips.Contains(m.Vip)))
                        vm.OKCommand.Execute();
                    else
                        vm.QueryVip();
                });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipView_UpPage, () => UpDown(vm, "up"));
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipView_DownPage, () => UpDown(vm, "down"));
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipView_LeftPage, () => Turn(vm, -1));
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipView_RightPage, () => Turn(vm, 1));
                // 传入的 code 打开即查
                if (!string.IsNullOrEmpty(vm.QueryVipModel.QueryText)) vm.QueryVip();
            }
        }

        /// <summary>
        /// 列表中上下选择会员（未选中时先选第一位）
        /// </summary>
        private void UpDown(QueryVipViewModel vm, string operate)
        {
            if (!vm.QueryVipModel.IsShowList)
            {
                return;
            }
            // When a listed member is already chosen, the view model moves from it. Otherwise the
            // current page's first member is selected, and a null CurrentVips gives a null
            // selection.
            if (vm.QueryVipModel.Vips.Contains(vm.QueryVipModel.Vip))
                vm.UpDownItem(operate);
            else
                vm.SelectSingleVipCommand.Execute(vm.QueryVipModel.CurrentVips?.FirstOrDefault());
        }

        /// <summary>
        /// 左右翻列表页（PageCmd 按选中的会员定位，未选中时先选第一位）
        /// </summary>
        private void Turn(QueryVipViewModel vm, int step)
        {
            var m = vm.QueryVipModel;
            var page = m.CurrentPage + step;
            // Pages run from 1 to TotalPage. For example, on page 3 of 3, Right gives 4 and does
            // nothing, and on page 1, Left gives 0 and does nothing.
            if (!m.IsShowList || page < 1 || page > m.TotalPage)
            {
                return;
            }
            if (!m.Vips.Contains(m.Vip))
            {
                vm.SelectSingleVipCommand.Execute(m.CurrentVips?.FirstOrDefault());
            }
            // CurrentPage is set on the model before PageCmd runs, and the same page number is
            // also passed to the command in its event args.
            m.CurrentPage = page;
            vm.PageCmd.Execute(new FunctionEventArgs<int>(page));
        }

        /// <summary>
        /// 快捷键按 QuickKeyManager（Esc 关闭、回车查询/确认、上下选会员、左右翻页、F8 充值、F2 改密码、F3 修改会员、F4 续费、F5 新增会员）
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Alt-modified keys arrive as Key.System, so SystemKey is used for the lookup.
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(key)))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
