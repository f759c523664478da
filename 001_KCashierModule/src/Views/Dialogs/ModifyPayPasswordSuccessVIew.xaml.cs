/*
 * On Loaded it applies AutoControl to grid. When the DataContext is a
 * ModifyPayPasswordSuccessVIewModel, it makes the control focusable and focuses it; no keys or
 * commands are wired here.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// ModifyPayPasswordSuccessVIew.xaml 的交互逻辑
    /// </summary>
    public partial class ModifyPayPasswordSuccessVIew : UserControl
    {
        public ModifyPayPasswordSuccessVIew()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is ModifyPayPasswordSuccessVIewModel vm)
            {
                Focusable = true;
                Focus();
            }
        }
    }
}
