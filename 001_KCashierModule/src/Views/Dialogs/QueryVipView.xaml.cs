using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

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
                // 传入的 code 打开即查
                if (!string.IsNullOrEmpty(vm.QueryVipModel.QueryText)) vm.QueryVip();
            }
        }
    }
}
