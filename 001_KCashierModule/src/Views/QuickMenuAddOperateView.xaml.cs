/*
 * Lets the user choose functions for the quick menu. On load it focuses itself and runs the load
 * command with the view. Each function checkbox click reports the group number and the function
 * number to the view model's CheckItem.
 */
using K.CashierModule.Models.Dialogs;
using K.CashierModule.ViewModels;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views
{
    /// <summary>
    /// QuickMenuAddOperateView.xaml 的交互逻辑
    /// </summary>
    public partial class QuickMenuAddOperateView : UserControl
    {
        public QuickMenuAddOperateView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is QuickMenuAddOperateViewModel vm)
            {
                Focusable = true;
                Focus();
                vm.LoadCmd.Execute(this);
            }
        }

        /// <summary>
        /// 把一个功能加入或移出快捷菜单：所在分组的编号与功能编号
        /// </summary>
        private void Func_Click(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox box && box.DataContext is ItemFuncInfo func && this.DataContext is QuickMenuAddOperateViewModel vm)
            {
                // The group comes from the items control that owns the checkbox's templated
                // parent, whose data context is the group. The group number is null when that
                // context is not a WorkModel.
                vm.CheckItem((ItemsControl.ItemsControlFromItemContainer(box.TemplatedParent).DataContext as WorkModel)?.No, func.No);
            }
        }
    }
}
