/*
 * Keyboard handling for the give dialog. On Loaded, when the DataContext is a GiveDialogViewModel,
 * the control takes focus and registers close, confirm, up, down, add and subtract actions with
 * QuickKeyManager. The arrow actions go through UpDown, which finds the checked row and moves the
 * check by one.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Definition;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// GiveDialog.xaml 的交互逻辑
    /// </summary>
    public partial class GiveDialog : UserControl
    {
        public GiveDialog()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is GiveDialogViewModel vm)
            {
                // Focus is needed so the preview key handler receives keys.
                Focusable = true;
                Focus();
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.GiveDialog_Close, delegate { vm.CloseCommand.Execute(); });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.GiveDialog_Ok, delegate { vm.OkCommand.Execute(); });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.GiveDialog_Up, delegate { UpDown(vm, -1); });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.GiveDialog_Down, delegate { UpDown(vm, 1); });
                // opertaionItem takes the operation as the string "Add" or "Sub".
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.GiveDialog_AddItem, delegate { vm.opertaionItem("Add"); });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.GiveDialog_SubItem, delegate { vm.opertaionItem("Sub"); });
            }
        }

        /// <summary>
        /// Up and Down check the row above or below (RowCommand), so + and - change its quantity.
        /// </summary>
        private void UpDown(GiveDialogViewModel vm, int step)
        {
            var list = vm.GiveDialogModel.List;
            // With no checked row, FirstOrDefault yields null and IndexOf gives -1. Down then
            // checks the first row (index 0), and Up does nothing.
            var index = list.IndexOf(list.FirstOrDefault(x => x.Check)) + step;
            if (index >= 0 && index < list.Count)
            {
                // RowCommand receives the row's Row value, not its list index.
                vm.RowCommand.Execute(list[index].Row);
            }
        }

        /// <summary>
        /// Esc, Enter, Up, Down, + and - run through QuickKeyManager.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(e.Key)))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
