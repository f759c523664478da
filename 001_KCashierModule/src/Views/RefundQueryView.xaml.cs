using K.CashierModule.ViewModels;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views
{
    /// <summary>
    /// RefundQueryView.xaml 的交互逻辑
    /// </summary>
    public partial class RefundQueryView : UserControl
    {
        public RefundQueryView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is RefundQueryViewModel vm)
            {
                Focusable = true;
                Focus();
                vm.LoadCmd.Execute(this);
            }
        }
    }
}
