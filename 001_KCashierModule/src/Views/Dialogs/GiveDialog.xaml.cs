using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Definition;
using System;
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
                Focusable = true;
                Focus();
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.GiveDialog_Close, delegate { vm.CloseCommand.Execute(); });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.GiveDialog_Ok, delegate { vm.OkCommand.Execute(); });
            }
        }

        /// <summary>
        /// Esc and Enter run the dialog's close and confirm through QuickKeyManager.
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
