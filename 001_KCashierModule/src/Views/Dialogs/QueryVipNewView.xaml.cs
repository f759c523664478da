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
                // isquery：带入的 code 打开即查
                if (vm.QueryVipModel.IsQuery) vm.QueryVip();
            }
        }

        /// <summary>
        /// 快捷键按 QuickKeyManager（Esc 关闭）；回车由查询框查询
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
