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
            (DataContext as SecondaryScreenViewModel)?.LoadCmd.Execute(this);
        }
    }
}
