/*
 * Shows a UnionPay list. On load it sizes the grid and, only when the data context is its view
 * model, makes the control focusable and focuses it; it binds no keys itself.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// UnionPayListView.xaml 的交互逻辑
    /// </summary>
    public partial class UnionPayListView : UserControl
    {
        public UnionPayListView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is UnionPayListViewModel vm)
            {
                Focusable = true;
                Focus();
            }
        }
    }
}
