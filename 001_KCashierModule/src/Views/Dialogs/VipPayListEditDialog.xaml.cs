using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// VipPayListEditDialog.xaml 的交互逻辑
    /// </summary>
    public partial class VipPayListEditDialog : UserControl
    {
        public VipPayListEditDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 选中并显示正在编辑的支付项（没有时选第一项）
        /// </summary>
        public void ChoseItem()
        {
            if (this.DataContext is VipPayListEditDialogViewModel vm && vm.VipPayListEditDialogModel.PayList.Count > 0)
            {
                var item = vm.VipPayListEditDialogModel.PayList.FirstOrDefault(p => p.IsEdit) ?? vm.VipPayListEditDialogModel.PayList[0];
                paylist.SelectedItem = item;
                paylist.ScrollIntoView(item);
                paylist.Focus();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is VipPayListEditDialogViewModel vm)
            {
                Focusable = true;
                Focus();
                vm.LoadData(this);
            }
        }
    }
}
