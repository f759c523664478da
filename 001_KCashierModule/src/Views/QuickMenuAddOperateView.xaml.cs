using K.CashierModule.ViewModels;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views
{
    /// <summary>
    /// QuickMenuAddOperateView.xaml 的交互逻辑
    /// </summary>
    public partial class QuickMenuAddOperateView : UserControl
    {
        public QuickMenuAddOperateView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is QuickMenuAddOperateViewModel vm)
            {
                Focusable = true;
                Focus();
                vm.LoadCmd.Execute(this);
            }
        }
    }
}
