/*
 * Edits the POS number. On load it focuses the number box and binds Escape to close, Enter to
 * save, and a third key that refocuses the number box and selects its text. OnPreviewKeyDown
 * passes every key's integer value to QuickKeyManager under this view's type and marks the key
 * handled when a binding ran.
 */
using K.CashierModule.ViewModels;
using K.Controls.Controls;
using K.Core.Definition;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views
{
    /// <summary>
    /// ModifyPosView.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyPosView : UserControl
    {
        public ModifyPosView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is ModifyPosViewModel vm)
            {
                // On load the box only gets focus, while the SetPos hotkey also selects its text.
                txtPos.Focus();
                // Esc 关闭、回车保存、F1 回到机号输入
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifyPosView_Close, delegate { vm.CloseCommand.Execute(); });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifyPosView_Ok, delegate { vm.SaveCommand.Execute(); });
                QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ModifyPosView_SetPos, delegate { txtPos.Focus(); txtPos.SelectAll(); });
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
    }
}
