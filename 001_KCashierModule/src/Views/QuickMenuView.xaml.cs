/*
 * Checks or unchecks menu operations from the checkboxes and adds new operations through the view
 * model. When loaded, it sizes the grid, loads the view model's data and takes keyboard focus.
 */
using K.CashierModule.Models;
using K.CashierModule.ViewModels;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views
{
    /// <summary>
    /// QuickMenuView.xaml 的交互逻辑
    /// </summary>
    public partial class QuickMenuView : UserControl
    {
        public QuickMenuView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is QuickMenuViewModel vm)
            {
                vm.LoadData();
                Focusable = true;
                Focus();
            }
        }

        /// <summary>
        /// 勾选或取消一个操作：常规（1）或扩展（2）操作，取自所在列表的 Tag
        /// </summary>
        private void Operate_Click(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox box && box.DataContext is QuickMenuInfoModel info && this.DataContext is QuickMenuViewModel vm)
            {
                // The list's Tag tells the view model which of the two operation lists the clicked
                // item belongs to. Each list item's container is found from the checkbox's
                // TemplatedParent. The Tag must be a string, or the cast throws.
                vm.CheckItem((string)ItemsControl.ItemsControlFromItemContainer(box.TemplatedParent).Tag, info.No);
            }
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            (this.DataContext as QuickMenuViewModel)?.AddOperate();
        }
    }
}
