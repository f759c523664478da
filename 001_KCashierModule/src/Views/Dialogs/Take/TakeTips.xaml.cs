/*
 * Code-behind for a tips dialog view: once loaded, it applies AutoControl to its grid and then
 * takes keyboard focus on the control itself.
 */
using System.Windows;
using System.Windows.Controls;
using J.Wpf.Services.Dialogs;
using K.CashierModule.ViewModels.Dialogs.Take;
using K.Controls.Controls;

namespace K.CashierModule.Views.Dialogs.Take
{
    /// <summary>
    /// TakeTips.xaml 的交互逻辑
    /// </summary>
    public partial class TakeTips : UserControl
    {
        public TakeTips()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            this.Focus();
        }


    }
}
