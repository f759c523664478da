/*
 * Hosts the pick-up screen with two panels: a save panel holding the txtsave input and a search
 * panel listing Warehouse entries. On load it takes a DeliveryViewModel from DataContext, calls
 * LoadData, and opens on the save panel. The search action on txtsave swaps to the search panel,
 * and clicking a Warehouse there copies its name back and swaps again. An icon toggles an
 * on-screen keyboard, and Escape closes the host window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.CashierModule.Models;
using K.CashierModule.ViewModels;

namespace K.CashierModule.Views
{
    /// <summary>
    /// 收银模块  提货界面
    /// </summary>
    public partial class DeliveryView : UserControl
    {
        /// <summary>
        /// Assigned only in Loaded, and only when DataContext is a DeliveryViewModel, so it stays
        /// null until then.
        /// </summary>
        private DeliveryViewModel vm;

        public DeliveryView()
        {
            InitializeComponent();
        }

        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            var data = DataContext as DeliveryViewModel;
            if (data != null)
            {
                vm = data;
                vm.LoadData();
            }

            // Runs whether or not a view model was found, so the control always opens on the save
            // panel with the search panel hidden.
            savegrid.Visibility = Visibility.Visible;
            searchgrid.Visibility = Visibility.Collapsed;
            txtsave.Focus();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // GetWindow returns null when the control is not hosted in a Window, and the
                // null-conditional call then skips the close.
                Window.GetWindow(this)?.Close();
            }
            else if (e.Key == Key.Return)
            {
                var vm = DataContext as DeliveryViewModel;
            }

            base.OnKeyDown(e);
        }

        private void txtsave_SearchClick(object sender, System.EventArgs e)
        {
            savegrid.Visibility = Visibility.Collapsed;
            searchgrid.Visibility = Visibility.Visible;
            txtseach.Focus();
        }

        private void keyboardbg_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A Visible keyboard is collapsed and the icon becomes KeyBoardUpIcon; a Hidden or
            // Collapsed one is shown with KeyBoardDownIcon, so each click flips the state.
            switch (keyboard.Visibility)
            {
                case Visibility.Visible:
                    keyboardbg.Source = (System.Windows.Media.ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
                    keyboard.Visibility = Visibility.Collapsed;
                    break;
                case Visibility.Hidden:
                case Visibility.Collapsed:
                    keyboardbg.Source = (System.Windows.Media.ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
                    keyboard.Visibility = Visibility.Visible;
                    break;
                default:
                    break;
            }
        }

        private void Border_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only a click whose Source is a Border bound to a Warehouse acts; any other click
            // leaves both panels and the text unchanged.
            if (e.Source is Border border)
            {
                if (border.DataContext is Warehouse model)
                {
                    savegrid.Visibility = Visibility.Visible;
                    searchgrid.Visibility = Visibility.Collapsed;
                    txtsave.Text = model.Name;
                }
            }
        }

        private void txtsave_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Uses the field set in Loaded rather than reading DataContext again.
            vm.ShowQuery.Execute();
        }
    }
}
