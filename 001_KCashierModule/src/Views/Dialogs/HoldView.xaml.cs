using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// HoldView.xaml 的交互逻辑
    /// </summary>
    public partial class HoldView : UserControl
    {
        public HoldView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is HoldViewModel vm)
            {
                Focusable = true;
                Focus();
                vm.LoadCmd.Execute(this);
            }
        }
    }
}
