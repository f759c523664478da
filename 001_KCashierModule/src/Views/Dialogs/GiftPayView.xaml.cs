/*
 * On Loaded it applies AutoControl to grid and, when the DataContext is a GiftPayViewModel,
 * focuses the control. No shortcut keys are registered here.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// GiftPayView.xaml 的交互逻辑
    /// </summary>
    public partial class GiftPayView : UserControl
    {
        public GiftPayView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is GiftPayViewModel vm)
            {
                Focusable = true;
                Focus();
            }
        }
    }
}
