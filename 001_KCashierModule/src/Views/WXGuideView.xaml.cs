/*
 * Shows the WX guide panel with keyboard control. Escape or a click on the image closes the
 * hosting window, and F5 runs the view model's ZFBCommand, the counterpart of F5 in ZFBGuideView.
 */
using K.CashierModule.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace K.CashierModule.Views
{
    /// <summary>
    /// WXGuideView.xaml 的交互逻辑
    /// </summary>
    public partial class WXGuideView : UserControl
    {
        WXGuideViewModel vm;
        public WXGuideView()
        {
            this.InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var arg = this.DataContext as WXGuideViewModel;
            if (arg != null)
            {
                vm = arg;
                // Focus is taken only when the expected view model is present, so the preview key
                // handler below then receives key presses.
                this.Focusable = true;
                this.Focus();
            }
        }
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this).Close();
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    Window.GetWindow(this).Close();
                    break;
                case Key.F5:
                    vm?.ZFBCommand.Execute();
                    break;
                default:
                    break;
            }
            base.OnPreviewKeyDown(e);
        }
    }
}
