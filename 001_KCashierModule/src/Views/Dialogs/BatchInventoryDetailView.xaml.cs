using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// BatchInventoryDetailView.xaml 的交互逻辑
    /// </summary>
    public partial class BatchInventoryDetailView : UserControl
    {
        public BatchInventoryDetailView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is BatchInventoryDetailViewModel vm)
            {
                Focusable = true;
                Focus();
                vm.LoadCommand.Execute(this);
            }
        }

        /// <summary>
        /// 回车：输入的条码交给盘点单（"条码#`0"，0 为手输）
        /// </summary>
        private void txtQuery_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && DataContext is BatchInventoryDetailViewModel vm)
            {
                vm.EnterCommand.Execute(txtQuery.Text + "#`0");
                txtQuery.Clear();
            }
        }
    }
}
