/*
 * Edits a member's payment list. On load it focuses itself, has the view model load its data with
 * the view, selects the item being edited and binds Up, Down, Delete and Escape to the view model.
 * Up and Down save through SaveCommand with the direction and then call ChoseItem again, so focus
 * follows the newly edited item into its amount box.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Core.Definition;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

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
        /// 选中并显示正在编辑的支付项（没有时选第一项），它的金额框取得焦点并全选，输入的金额即替换原金额
        /// </summary>
        public void ChoseItem()
        {
            // An empty list leaves selection and focus untouched.
            if (this.DataContext is VipPayListEditDialogViewModel vm && vm.VipPayListEditDialogModel.PayList.Count > 0)
            {
                // The item flagged IsEdit wins. For example, with three items and only the second
                // flagged, the second is chosen, and with none flagged the first is chosen.
                var item = vm.VipPayListEditDialogModel.PayList.FirstOrDefault(p => p.IsEdit) ?? vm.VipPayListEditDialogModel.PayList[0];
                paylist.SelectedItem = item;
                paylist.ScrollIntoView(item);
                // The amount box is looked up by name inside the row's generated container, and is
                // focused and selected only when it is found.
                var txtAmt = (paylist.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem).GetChildObject<TextBox>("txtAmt");
                txtAmt?.Focus();
                txtAmt?.SelectAll();
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(e.Key)))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is VipPayListEditDialogViewModel vm)
            {
                Focusable = true;
                Focus();
                vm.LoadData(this);
                ChoseItem();
                // 上下切换支付项（先保存改过的金额）、Del 删除选中项、Esc 退出
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipPayListEditDialog_Up, delegate { vm.SaveCommand.Execute("up"); ChoseItem(); });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipPayListEditDialog_Down, delegate { vm.SaveCommand.Execute("down"); ChoseItem(); });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipPayListEditDialog_Del, delegate { vm.DelCommand.Execute(); });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.VipPayListEditDialog_Close, delegate { vm.CancelCommand.Execute(); });
            }
        }
    }
}
