/*
 * Routes keyboard shortcuts to the order view model: Enter runs its enter command and Esc its
 * close command. Keys are only handled after Loaded has cached the view model and given this
 * control focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.CashierModule.ViewModels;
using K.Controls.Controls;

namespace K.CashierModule.Views
{
    /// <summary>
    /// TakeOrderNewView.xaml 的交互逻辑
    /// </summary>
    public partial class TakeOrderNewView : UserControl
    {
        TakeOrderNewViewModel vm;
        public TakeOrderNewView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // The view model is cached here rather than in the constructor, because DataContext is
            // set once the view is in place.
            AutoControl.Apply(grid);
            if (DataContext is TakeOrderNewViewModel viewModel)
            {
                vm = viewModel;
            }

            // Without focus the control gets no key events, so Enter and Esc would do nothing
            // until the user clicked inside it.
            Focusable = true;
            Focus();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // When Alt is held, WPF reports Key.System and puts the real key in SystemKey, so
            // Alt+Enter still counts as Enter.
            Key key = (e.Key == Key.System ? e.SystemKey : e.Key);
            if (key == Key.Return)
            {
                // The vm stays null if the DataContext was not a TakeOrderNewViewModel, and then
                // the key is ignored.
                vm?.EnterCmd.Execute();
            }
            if (key == Key.Escape)
            {
                vm?.CloseCmd.Execute(null);
            }
        }


    }
}
