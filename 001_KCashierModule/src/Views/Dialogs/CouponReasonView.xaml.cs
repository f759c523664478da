/*
 * Code-behind for a dialog that keeps its CouponReasonViewModel once loaded, takes keyboard focus
 * itself, and runs the view model's CloseCommand on Return or Escape. The close image closes the
 * hosting window directly.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.Controls.Controls;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// CouponReasonView.xaml 的交互逻辑
    /// </summary>
    public partial class CouponReasonView : UserControl
    {
        ViewModels.Dialogs.CouponReasonViewModel vm;
        public CouponReasonView()
        {
            InitializeComponent();
        }
        private void ctrl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            if (DataContext is ViewModels.Dialogs.CouponReasonViewModel viewModel)
            {
                // The control must be focusable to hold focus itself and so receive key events.
                this.Focusable = true;
                this.Focus();
                vm = viewModel;
            }
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Return and Escape both run CloseCommand. The event is not marked handled and the
            // base is not called, so it keeps routing.
            if (e.Key == Key.Return || e.Key == Key.Escape)
            {
                vm?.CloseCommand.Execute();
            }
        }
        private void Image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Window window = Window.GetWindow(this);
            window?.Close();
        }
    }
}
