/*
 * Drives a peripheral settings screen that slides an on-screen keyboard in and out over a
 * scrolling grid. On load it caches the video panel's offset and the view model, then asks the
 * view model to load its data. The keyboard toggle, the text box focus handler and the Enter key
 * all rely on that cached offset and view model. The keyboard opens only while
 * IsOpenVirtualKeyboard is true. Opening it shrinks the scroll row, shows the down icon, hides the
 * save button and scrolls the video panel near the top. Button clicks forward to view model
 * commands.
 */
using K.Controls.Controls;
using K.CashierModule.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace K.CashierModule.Views
{
    public partial class OtherPeripheralsView : UserControl
    {
        /// <summary>
        /// Offset of VideoPanel from its visual parent, taken once on load and used as the scroll
        /// target whenever the keyboard opens.
        /// </summary>
        private Vector vectorIP;
        /// <summary>
        /// Set only on load when DataContext is the expected view model; while it stays null the
        /// keyboard never opens.
        /// </summary>
        private OtherPeripheralsViewModel _vm;

        public OtherPeripheralsView()
        {
            this.InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            vectorIP = VisualTreeHelper.GetOffset(VideoPanel);
            if (this.DataContext is OtherPeripheralsViewModel vm)
            {
                this._vm = vm;
                vm.loadData();
            }
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Enter while the keyboard is shown closes it through the toggle handler, which
            // ignores its arguments; base still runs, so the key is not swallowed.
            if( (e.Key == Key.Enter) && (keyboard.Visibility == Visibility.Visible) )
            {
                keyboardbg_PreviewMouseLeftButtonUp(null, null);
            }
            base.OnPreviewKeyDown(e);
        }
        private void ButtonCommon_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is OtherPeripheralsViewModel vm)
            {
                vm.ShowCardCommand.Execute();
            }
        }

        private void keyboardbg_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            switch (keyboard.Visibility)
            {
                case Visibility.Visible:
                    // Closing restores the tall 800 row and the up icons, brings the save button
                    // back and moves focus onto the keyboard control.
                    GridScroll.Height = new GridLength(800);
                    keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
                    keyboardbg1.Source = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
                    keyboardbg2.Source = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
                    keyboard.Visibility = Visibility.Collapsed;
                    savebtn.Visibility = Visibility.Visible;
                    keyboard.Focus();
                    break;
                case Visibility.Collapsed:
                    if (_vm?.IsOpenVirtualKeyboard == true)
                    {
                        GridScroll.Height = new GridLength(400);
                        keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
                        keyboardbg1.Source = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
                        keyboardbg2.Source = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
                        keyboard.Visibility = Visibility.Visible;
                        savebtn.Visibility = Visibility.Collapsed;
                        // Scrolls to 10 units above the cached panel offset, e.g. an offset of 250
                        // gives 240.
                        scrolls?.ScrollToVerticalOffset(vectorIP.Y - 10);
                        txt.Focus();
                        txt.SelectAll();
                    }
                    break;
            }
        }

        private void txt_GotFocus(object sender, RoutedEventArgs e)
        {
            if(_vm?.IsOpenVirtualKeyboard == true)
            {
                var txt = sender as TextBoxEx;
                // Repeats the toggle's opening steps, but with a 320 row and only two of the three
                // icons updated.
                GridScroll.Height = new GridLength(320);
                keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
                keyboardbg1.Source = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
                keyboard.Visibility = Visibility.Visible;
                savebtn.Visibility = Visibility.Collapsed;
                scrolls?.ScrollToVerticalOffset(vectorIP.Y - 10);
                txt.Focus();
                txt.SelectAll();
            }
        }

        private void ButtonCommon_Click_1(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is OtherPeripheralsViewModel vm)
            {
                //打开扫描枪设置选项
                vm.ShowScanCommand.Execute();
            }
        }

        private void tbalipayNfc_Click(object sender, RoutedEventArgs e)
        {
            if (this._vm != null)
            {
                this._vm.IsOpenNfcCommand.Execute();
            }
        }
    }
}
