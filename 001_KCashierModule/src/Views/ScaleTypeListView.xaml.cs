/*
 * On load, applies AutoControl to the grid, fills the view model's type list and shows it in the
 * paged list control.
 */
using K.CashierModule.ViewModels;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views
{
    /// <summary>
    /// ScaleTypeListView.xaml 的交互逻辑
    /// </summary>
    public partial class ScaleTypeListView : UserControl
    {
        ScaleTypeListViewModel vm = null;
        public ScaleTypeListView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is ScaleTypeListViewModel)
            {
                vm = this.DataContext as ScaleTypeListViewModel;
                vm.LoadMethod();
                // The list is assigned directly rather than bound, after LoadMethod has filled
                // TypeList.
                this.listPage.ItemsSource = vm.TypeList;
            }
        }
    }
}
