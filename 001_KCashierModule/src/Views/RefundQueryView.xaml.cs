using K.CashierModule.ViewModels;
using K.Controls.Controls;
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
        /// 上下键在订单列表中移动（到页首页尾时翻页）
        /// </summary>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (DataContext is RefundQueryViewModel vm && (e.Key == Key.Up || e.Key == Key.Down))
            {
                vm.hotOperate = e.Key == Key.Up ? "up" : "down";
                vm.UpDownGoodsItemCmd.Execute();
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is RefundQueryViewModel vm)
            {
                Focusable = true;
                Focus();
                vm.LoadCmd.Execute(this);
            }
        }
    }
}
