/*
 * Hosts a nested region and navigates it. On load it resolves the region manager from the view
 * model's container, attaches it to content only while no region named RightViewRegion exists, and
 * navigates that region to the view model's ViewName. Clicking the grid closes the hosting window.
 */
using J.Core.Ioc;
using K.CashierModule.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using J.Wpf.Regions;

namespace K.CashierModule.Views
{
    /// <summary>
    /// RightRegionView.xaml 的交互逻辑
    /// </summary>
    public partial class RightRegionView : UserControl
    {
        public RightRegionView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            RightRegionViewModel vm = this.DataContext as RightRegionViewModel;
            if (vm != null)
            {
                var manager = vm.containerExtension.Resolve<IRegionManager>();
                if (!manager.Regions.ContainsRegionWithName("RightViewRegion"))
                {
                    // SetRegionManager and UpdateRegions register the regions under content;
                    // skipping this on later loads avoids registering the name twice.
                    RegionManager.SetRegionManager(content, manager);
                    RegionManager.UpdateRegions();
                }
                manager.Regions["RightViewRegion"].RequestNavigate(vm.ViewName);
            }
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this).Close();
        }
    }
}
