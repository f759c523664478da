/*
 * Main application window whose code-behind only loads its XAML-defined content.
 */
using K.CashierModule.ViewModels;
using K.Service;
using System.Windows;

namespace K.CashierModule
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
