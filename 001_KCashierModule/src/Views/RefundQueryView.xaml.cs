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
    /// RefundQueryView.xaml 的交互逻辑
    /// </summary>
    public partial class RefundQueryView : UserControl
    {
        public RefundQueryView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered keys run through QuickKeyManager; the receipt box keeps every other key.
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (QuickKeyManager.Instance.Exec(GetType(), Convert.ToInt32(e.Key)))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Enter queries the receipt number typed or scanned, F3 returns the whole order, Up and Down
        /// move in the order list (turning the page at its ends), Left and Right turn its page, Esc
        /// closes.
        /// </summary>
        private void AddKeyAction(RefundQueryViewModel vm)
        {
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundQueryView_Close, delegate { vm.CloseCommand.Execute(); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundQueryView_QueryOk, delegate { vm.QueryCommand.Execute(); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundQueryView_Return, delegate
            {
                if (vm.RefundQueryModel.ShowRefundAll)
                {
                    vm.ReturnAllCommand.Execute();
                }
            });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundQueryView_Up, delegate { vm.hotOperate = "up"; vm.UpDownGoodsItemCmd.Execute(); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundQueryView_Down, delegate { vm.hotOperate = "down"; vm.UpDownGoodsItemCmd.Execute(); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundQueryView_Left, delegate { pagination.ButtonPrev_OnClick(null, null); });
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.RefundQueryView_Right, delegate { pagination.ButtonNext_OnClick(null, null); });
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is RefundQueryViewModel vm)
            {
                txt.Focus();
                vm.LoadCmd.Execute(this);
                AddKeyAction(vm);
            }
        }
    }
}
