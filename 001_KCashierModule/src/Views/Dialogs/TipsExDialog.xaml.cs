/*
 * Shows a guide page inside the dialog. On load it focuses itself, attaches the view model's
 * region manager to this view and navigates TipsExRegion to the view name held in the tips model.
 */
using K.CashierModule.ViewModels.Dialogs;
using J.Wpf.Regions;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// TipsExDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TipsExDialog : UserControl
    {
        public TipsExDialog()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is TipsExDialogViewModel vm)
            {
                Focusable = true;
                Focus();
                // 在弹窗内的区域显示传入的引导页（如 WXGuide）
                vm.regionManager.Regions.Remove("TipsExRegion");
                RegionManager.SetRegionManager(this, vm.regionManager);
                vm.regionManager.RequestNavigate("TipsExRegion", vm.TipsModel.ViewName);
            }
        }
    }
}
