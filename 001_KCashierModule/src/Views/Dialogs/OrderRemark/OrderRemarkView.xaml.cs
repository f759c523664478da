/*
 * Code-behind for the order remark dialog. On load it focuses and selects the text box, takes the
 * view model from the data context, and binds the close, save, delete and system-key quick keys to
 * its commands. Key presses go through the shared quick-key manager, and text edits toggle the
 * delete button and notify the view model.
 */
using K.CashierModule.ViewModels.Dialogs.OrderRemark;
using K.Controls.Controls;
using K.Core.Definition;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs.OrderRemark
{
    /// <summary>
    /// OrderRemarkView.xaml 的交互逻辑
    /// </summary>
    public partial class OrderRemarkView : UserControl
    {
        private OrderRemarkViewModel vm;
        public OrderRemarkView()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            textbox.Focus();
            textbox.SelectAll();
            if (this.DataContext is OrderRemarkViewModel)
            {
                this.vm = (OrderRemarkViewModel)this.DataContext;
            }

            // These keys are registered even when the data context is not an OrderRemarkViewModel;
            // the null-conditional calls then make each one do nothing.
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderRemarkView_Close, () => vm?.CloseCmd?.Execute());
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderRemarkView_Save, () => vm?.SaveCmd?.Execute());
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderRemarkView_Delete, () => vm?.DeleteCmd?.Execute());
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderRemarkView_System, () => vm?.OpenSystemKeyCmd?.Execute());
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Alt combinations arrive as Key.System, with the pressed key held in SystemKey.
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            bool value = QuickKeyManager.Instance.Exec(this.GetType(), System.Convert.ToInt32(key), null);
            if (value)
                e.Handled = true;
        }

        private void textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Delete is enabled only when the remark has a non-whitespace character, so "  "
            // disables it and " a" enables it.
            btn_del.IsEnabled = string.IsNullOrWhiteSpace(textbox.Text) ? false : true;
            // Only edits after loading count: the remark put in as the dialog opens is no change.
            vm?.TextChangedCmd.Execute();
        }
    }
}
