/*
 * Hosts dialog content in a region. On load it attaches the container's region manager to the
 * content element, updates the regions and runs the view model's LoadCommand. On unload it calls
 * UnLoadData.
 */
using J.Core.Ioc;
using J.Wpf.Regions;
using K.Controls.Controls;
using K.Controls.Tools;
using K.WindowShell.ViewModels.Dialogs;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace K.WindowShell.Views.Dialogs
{
    /// <summary>
    /// BaseDialog.xaml 的交互逻辑
    /// </summary>
    public partial class BaseDialog : UserControl
    {
        public BaseDialog()
        {
            InitializeComponent();
            this.Unloaded += (o, e) =>
            {
                if (DataContext is BaseDialogViewModel vm)
                {
                    vm.UnLoadData();
                }
            };
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

            AutoControl.Apply(this.content);
            if (DataContext is BaseDialogViewModel vm)
            {
                var m = vm.containerExtension.Resolve<IRegionManager>();
                // A region already registered as ContentRegion is removed so the name is free when
                // UpdateRegions scans this dialog's content.
                if (m.Regions.ContainsRegionWithName("ContentRegion"))
                {
                    m.Regions.Remove("ContentRegion");
                }
                RegionManager.SetRegionManager(this.content, m);
                RegionManager.UpdateRegions();
                vm.LoadCommand.Execute();

                if (K.Controls.Tools.ResoucesHelper.IsPracticeModel())
                {
                    this.canvasBorder.Visibility = Visibility.Visible;
                }
                else
                {
                    // Hidden rather than Collapsed keeps the border's layout space outside
                    // practice mode.
                    this.canvasBorder.Visibility = Visibility.Hidden;
                }
            }
        }
    }
}
