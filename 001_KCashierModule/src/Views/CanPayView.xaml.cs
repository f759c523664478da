/*
 * User control whose code-behind only loads its XAML layout; its behaviour comes from the XAML and
 * its data context.
 */
using System.Windows;
using System.Windows.Controls;

using System.Timers;
using K.CashierModule.ViewModels;

namespace K.CashierModule.Views
{
    /// <summary>
    /// CanPayView.xaml 的交互逻辑
    /// </summary>
    public partial class CanPayView : UserControl
    {
        public CanPayView()
        {
            InitializeComponent();
        }
    }
}
