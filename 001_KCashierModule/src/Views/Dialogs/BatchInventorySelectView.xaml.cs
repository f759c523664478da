using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// BatchInventorySelectView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchInventorySelectView : UserControl
    {
        public BatchInventorySelectView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is BatchInventorySelectViewModel vm)
            {
                Focusable = true;
                Focus();
                vm.LoadCommand.Execute(this);
            }
        }
    }
}
