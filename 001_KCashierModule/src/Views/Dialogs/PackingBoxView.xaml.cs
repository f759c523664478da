using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for PackingBoxView.xaml
    /// </summary>
    public partial class PackingBoxView : UserControl
    {
        public PackingBoxView()
        {
            InitializeComponent();
        }

        private PackingBoxViewModel vm;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            // The view model is taken from the data context only once the control has loaded.
            if (DataContext is PackingBoxViewModel viewModel)
            {
                vm = viewModel;
                // The box list takes the keys: Up/Down choose a box, Enter takes it.
                boxList.Focus();
            }
        }

        private void Self_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Left and right arrows are forwarded to the pager control to turn pages; Escape
            // returns through the view model; Enter takes the chosen box.
            if(e.Key == Key.Left || e.Key == Key.Right)
            {
               PaginaControl.Pagination_PreviewKeyUp(sender,e);
            }
            else if(e.Key == Key.Escape)
            {
                vm?.ReturnCmd.Execute();
            }
            else if (e.Key == Key.Return && vm?.CurrentBox != null)
            {
                vm.BoxListSelectCmd.Execute();
            }
        }
    }
}
