/*
 * Shows a dialog for choosing between two return types, driven by keyboard shortcuts registered
 * with QuickKeyManager. On load it takes focus so that OnPreviewKeyDown receives keys. Registered
 * keys are handed to QuickKeyManager, and handled keys stop there. Up and Down change which entry
 * of the view model's TypeList is selected, Enter runs the command for that entry, and Esc closes
 * the host window.
 */
using K.CashierModule.ViewModels;
using K.Controls.Controls;
using K.Core.Definition;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views
{
    /// <summary>
    /// RefundTypeView.xaml 的交互逻辑
    /// </summary>
    public partial class RefundTypeView : UserControl
    {
        public RefundTypeView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is RefundTypeViewModel vm)
            {
                // The control has to be focusable and focused, or no key presses reach
                // OnPreviewKeyDown and none of the shortcuts work.
                Focusable = true;
                Focus();
                AddKeyAction(vm);
            }
        }

        /// <summary>
        /// Esc, Enter, Up and Down run through QuickKeyManager.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Exec is keyed by this view's type plus the key as an integer. Setting Handled when
            // it returns true stops the key from also reaching the focused child controls.
            if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(e.Key)))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Up and Down move the selection between the two return types, Enter runs the selected one
        /// (index 0 by receipt, 1 by scanned item), Esc closes.
        /// </summary>
        private void AddKeyAction(RefundTypeViewModel vm)
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundTypeView_Close, delegate { Close_Click(null, null); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundTypeView_Ok, delegate
            {
                // Only an entry with Index 1 runs GoodsCommand. Any other selection runs
                // OrderCommand, and so does no selection at all, because a null index is not equal
                // to 1.
                if (vm.DataModel.TypeList.FirstOrDefault(o => o.IsSelect)?.Index == 1)
                {
                    vm.GoodsCommand.Execute();
                }
                else
                {
                    vm.OrderCommand.Execute();
                }
            });
            // Up and Down jump straight to index 0 or 1 rather than stepping, so pressing Up twice
            // leaves index 0 selected.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundTypeView_Up, delegate { Select(vm, 0); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundTypeView_Down, delegate { Select(vm, 1); });
        }

        private void Select(RefundTypeViewModel vm, int index)
        {
            foreach (var type in vm.DataModel.TypeList)
            {
                // Every entry is written on each call, which keeps at most one entry selected. For
                // example, Select(vm, 1) clears entry 0 and sets entry 1.
                type.IsSelect = type.Index == index;
            }
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            // GetWindow returns null when the control is not hosted in a window, and then nothing
            // closes.
            Window.GetWindow(this)?.Close();
        }
    }
}
