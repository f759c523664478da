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
                Focusable = true;
                Focus();
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipView_Close, () => vm.CloseCommand.Execute());
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipView_Recharge, () => vm.GoRechargeCmd.Execute());
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipView_Modify, () => vm.OpenModifyPasswordCmd.Execute());
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipView_ModifyVIP, () => vm.ModifyVipCmd.Execute());
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipView_Renewal, () => vm.OpenRenewalCmd.Execute());
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.QueryVipView_AddVIP, () => vm.AddVipCommand.Execute());
                // 传入的 code 打开即查
                if (!string.IsNullOrEmpty(vm.QueryVipModel.QueryText)) vm.QueryVip();
            }
        }

        /// <summary>
        /// 快捷键按 QuickKeyManager（Esc 关闭、F8 充值、F2 改密码、F3 修改会员、F4 续费、F5 新增会员）；回车由查询框查询
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            var key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (key != Key.Return && QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(key)))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
