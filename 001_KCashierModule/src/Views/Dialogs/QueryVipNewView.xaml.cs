using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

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
                // isquery：带入的 code 打开即查
                if (vm.QueryVipModel.IsQuery) vm.QueryVip();
            }
        }
    }
}
