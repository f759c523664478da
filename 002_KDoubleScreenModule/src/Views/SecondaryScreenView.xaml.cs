using K.Core.Events;
using K.DoubleScreenModule.Tools;
using K.DoubleScreenModule.ViewModels;
using System.Windows;

namespace K.DoubleScreenModule.Views
{
    /// <summary>
    /// SecondaryScreenView.xaml 的交互逻辑
    /// </summary>
    public partial class SecondaryScreenView : Window
    {
        public SecondaryScreenView()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Util.AutoSize(grid);
            var vm = DataContext as SecondaryScreenViewModel;
            vm?.LoadCmd.Execute(this);
            vm?.eventAggregator.GetEvent<DataGridJumpRowEvent>().Subscribe(JumpRow);
        }

        /// <summary>
        /// 商品列表滚动到当前行（行号从 0 起）
        /// </summary>
        private void JumpRow(string row)
        {
            if (int.TryParse(row, out int index) && index >= 0 && index < itemGrid.Items.Count)
            {
                itemGrid.ScrollIntoView(itemGrid.Items[index]);
            }
        }
    }
}
