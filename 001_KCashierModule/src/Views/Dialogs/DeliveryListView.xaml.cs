/*
 * Code-behind for a searchable list dialog backed by DeliveryListViewModel. Loading keeps the view
 * model, calls LoadData and focuses the search box. Return hides the on-screen keyboard, runs
 * QueryCommand and reselects the search text, while Escape closes the window. The keyboard icon
 * toggles the keyboard only when the view model allows it. Clicking a Border bound to a Warehouse
 * passes that warehouse to CheckCommand.
 */
using K.CashierModule.Models;
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// DeliveryListView.xaml 的交互逻辑
    /// </summary>
    public partial class DeliveryListView : UserControl
    {
        DeliveryListViewModel vm;
        public DeliveryListView()
        {
            InitializeComponent();
        }

        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            // The icon starts as the up image, which the toggle below pairs with a hidden
            // keyboard.
            keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
            if (DataContext is DeliveryListViewModel viewModel)
            {
                vm = viewModel;
                viewModel.LoadData();
            }
            txtseach.Focus();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                var win = Window.GetWindow(this);
                win?.Close();
                e.Handled = true;
            }
            else if (e.Key == Key.Return)
            {
                // Return is handled only when DataContext is the view model; otherwise nothing
                // runs and the key is not marked handled.
                if (DataContext is DeliveryListViewModel viewModel)
                {
                    keyboard.Visibility = Visibility.Hidden;
                    viewModel.QueryCommand.Execute();
                    txtseach.Focus();
                    txtseach.SelectAll();
                    e.Handled = true;
                }
            }
            base.OnKeyDown(e);
        }
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Window window = Window.GetWindow(this);
            window?.Close();
        }
        private void keyboardbg_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only Visible and Hidden are matched, so a Collapsed keyboard ignores the click.
            switch (keyboard.Visibility)
            {
                case Visibility.Visible:
                    keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
                    keyboard.Visibility = Visibility.Hidden;
                    break;
                case Visibility.Hidden:
                    // Opening needs IsOpenVirtualKeyboard; a null vm counts as false, so the
                    // keyboard stays hidden.
                    if (vm?.IsOpenVirtualKeyboard ?? false)
                    {
                        keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
                        keyboard.Visibility = Visibility.Visible;
                    }
                    break;
            }
        }
        private void Border_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Runs only when the event source itself is a Border whose DataContext is a Warehouse;
            // clicks sourced from any other element do nothing.
            Border border = e.Source as Border;
            if (border != null)
            {
                if (border.DataContext is Warehouse warehouse)
                {
                    vm?.CheckCommand.Execute(warehouse);
                }
            }
        }
    }
}
