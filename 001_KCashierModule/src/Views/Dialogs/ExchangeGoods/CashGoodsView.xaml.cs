using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs.ExchangeGoods
{
    /// <summary>
    /// CashGoodsView.xaml 的交互逻辑
    /// </summary>
    public partial class CashGoodsView : UserControl
    {
        public CashGoodsView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            Focusable = true;
            Focus();
        }
    }
}
