/*
 * Hosts a quantity entry view. On load it sizes the grid and, only when bound to its view model,
 * makes the control focusable and focuses it.
 */
using K.CashierModule.ViewModels;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views
{
    /// <summary>
    /// ModifySaleItemAddNumberView.xaml 的交互逻辑
    /// </summary>
    public partial class ModifySaleItemAddNumberView : UserControl
    {
        public ModifySaleItemAddNumberView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is ModifySaleItemAddNumberViewModel vm)
            {
                Focusable = true;
                Focus();
            }
        }
    }
}
