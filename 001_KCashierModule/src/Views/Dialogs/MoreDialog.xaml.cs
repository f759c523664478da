using K.CashierModule.Helpers;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Definition;
using K.Core.Events;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// MoreDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MoreDialog : UserControl
    {
        public MoreDialog()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is MoreDialogViewModel vm)
            {
                Focusable = true;
                Focus();
                vm.LoadCmd.Execute(this);
                loadAction(vm);
            }
        }

        /// <summary>
        /// Up to two typed digits of a function's code, e.g. "0" then "05".
        /// </summary>
        private string codeValue = string.Empty;

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // 34 to 43 are Key.D0 to Key.D9; keypad digits are matched by name. The functions'
            // codes (03, 05, ...) have key value 0 and are found by the digits typed so far.
            int value = Convert.ToInt32(e.Key);
            if (e.Key.ToString().Contains("NumPad") || (value >= 34 && value <= 43))
            {
                codeValue += e.Key.ToString().Substring(e.Key.ToString().Length - 1, 1);
                if (QuickKeyManager.Instance.Exec(GetType(), 0, codeValue) || codeValue.Length >= 2)
                {
                    codeValue = "";
                }
                e.Handled = true;
                return;
            }
            codeValue = "";
            if (QuickKeyManager.Instance.Exec(GetType(), value))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Esc closes the dialog, F1-F6 scroll to the groups in the server's order, and each
        /// function's hotkey runs the action its button runs.
        /// </summary>
        private void loadAction(MoreDialogViewModel vm)
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.MoreDialog_Close, delegate { vm.CloseCommand.Execute(CloseEventType.MoreView.ToString()); });
            var groups = new[] { QuickKeyDefined.MoreDialog_Function, QuickKeyDefined.MoreDialog_Special, QuickKeyDefined.MoreDialog_System, QuickKeyDefined.MoreDialog_Documents, QuickKeyDefined.MoreDialog_VipManger, QuickKeyDefined.MoreDialog_CardChange };
            for (int i = 0; i < groups.Length; i++)
            {
                var index = i;
                QuickKeyManager.Instance.AddKeyOperate(groups[i], delegate { vm.SelectWorkRadioCmd.Execute(vm.DataModel.WorkList?.ElementAtOrDefault(index)); });
            }
            foreach (var key in QuickKeyManager.Instance.WorkplaceMap.Keys.Where(k => k.StartsWith(nameof(MoreDialog))))
            {
                QuickKeyManager.Instance.AddKeyOperate(key, delegate { WorkbenchHelper.GetFuncPro(key)?.ExeAction?.Invoke(); });
            }
        }
    }
}
