/*
 * Code-behind that, on load, has the ItemClsViewModel load its data and then splits the grid width
 * evenly among the item classes. The split repeats on every render size change and only applies
 * when TotalPage is 1.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


using K.CashierModule.ViewModels;
using K.CashierModule.Models;
using K.CashierModule;
using NLog;

namespace K.CashierModule.Views
{
    /// <summary>
    /// ItemClsView.xaml 的交互逻辑
    /// </summary>
    public partial class ItemClsView : UserControl
    {
        public ItemClsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// LoadData must run before InitUI so the width split sees the loaded list.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as ItemClsViewModel;
            if (vm != null)
            {
                vm.logger.Info("ItemClsView_Loaded开始");
                vm.LoadData();
                InitUI();
                vm.logger.Info("ItemClsView_Loaded完成");
            }
        }

        private void InitUI()
        {
            var vm = DataContext as ItemClsViewModel;
            if (vm != null)
            {
                if (vm.ItemClsModel.TotalPage == 1)
                {
                    vm.ItemClsModel.With = 0;
                    foreach (ItemCls cls2 in vm.ItemClsModel.ListItemCls)
                    {
                        // For example, a 600-wide grid with 4 items gives each 150; an empty list
                        // skips the loop, so nothing is divided by zero.
                        cls2.With = (float)grid.ActualWidth / vm.ItemClsModel.ListItemCls.Count;
                    }
                }
            }
        }

        /// <summary>
        /// Re-splits the widths using the grid's current ActualWidth.
        /// </summary>
        protected override void OnRenderSizeChanged(SizeChangedInfo sizeInfo)
        {
            InitUI();
            base.OnRenderSizeChanged(sizeInfo);
        }

        private void cls_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }
    }
}
