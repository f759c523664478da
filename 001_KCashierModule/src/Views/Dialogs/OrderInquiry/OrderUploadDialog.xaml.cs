/*
 * Code-behind for an order upload dialog that, on Loaded, hands itself to its
 * OrderUploadDialogViewModel and registers close and status-change actions with QuickKeyManager.
 * Key presses are offered to QuickKeyManager before normal handling, and ShowReason shows or hides
 * the reason panel according to the view model's IsSyncError.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.CashierModule.ViewModels.Dialogs.OrderInquiry;
using K.Controls.Controls;
using K.Core.Definition;
using K.Core.Tools;

namespace K.CashierModule.Views.Dialogs.OrderInquiry
{
    /// <summary>
    /// OrderUploadDialog.xaml 的交互逻辑
    /// </summary>
    public partial class OrderUploadDialog : UserControl
    {
        private OrderUploadDialogViewModel VM;

        public OrderUploadDialog()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);

            // Making the control focusable and focusing it lets it receive keyboard input, so the
            // quick keys work without clicking first.
            this.Focusable = true;
            this.Focus();

            if (this.DataContext is OrderUploadDialogViewModel vm)
            {
                VM = vm;
                VM.View = this;
            }

            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderUploadDialog_Close, () => VM?.CloseCmd.Execute());
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.OrderUploadDialog_Change, () => {
                int i;

                // Steps the status through 0, 1, 2 and back to 0: "2" becomes 3, which wraps to 0.
                // A null or non-numeric CurrentCheck does nothing.
                if (int.TryParse(VM?.CurrentCheck, out i))
                {
                    i++;

                    i = i > 2 ? 0 : i;
                    VM?.ChangeStatusMethod(i.ToString());
                }
            });
        }

        /// <summary>
        /// Lookup uses this control's type and the key's integer code; when a quick key handles it,
        /// Handled is set, but base handling still runs.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            //先给dialog服务有第一决定权
            if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(e.Key), null))
            {
                //标记已经处理，防止被窗口的快捷键操作覆盖
                e.Handled = true;
            }

            base.OnPreviewKeyDown(e);
        }

        public void ShowReason()
        {
            if (VM.IsSyncError)
            {
                dcReason.Visibility = Visibility.Visible;
            }
            else
            {
                dcReason.Visibility = Visibility.Collapsed;
            }
        }
    }
}
