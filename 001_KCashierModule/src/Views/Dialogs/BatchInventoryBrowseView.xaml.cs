using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// BatchInventoryBrowseView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchInventoryBrowseView : UserControl
    {
        public BatchInventoryBrowseView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is BatchInventoryBrowseViewModel vm)
            {
                Focusable = true;
                Focus();
                vm.LoadCommand.Execute(this);
            }
        }
    }
}
