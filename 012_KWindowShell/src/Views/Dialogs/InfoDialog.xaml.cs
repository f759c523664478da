using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using K.Controls.Controls;

namespace K.WindowShell.Views.Dialogs
{
    /// <summary>
    /// InfoDialog.xaml 的交互逻辑
    /// </summary>
    public partial class InfoDialog : UserControl
    {
        System.Windows.Forms.Screen _screen;
        System.Drawing.Rectangle _rect;

        public InfoDialog()
        {
            InitializeComponent();
            // Takes the primary screen; if none is reported, _screen is null and reading Bounds
            // throws.
            _screen = System.Windows.Forms.Screen.AllScreens?.FirstOrDefault(p => p.Primary);
            _rect = _screen.Bounds;
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);

            // Position and size are applied to the hosting window in screen pixels so the overlay
            // covers the whole primary screen; the window is transparent and not activated
            // (Dialog.WindowStyle in the XAML), so the screen below shows and keeps the keyboard.
            var win = System.Windows.Window.GetWindow(this);
            win.SizeToContent = SizeToContent.Manual;
            win.WindowStartupLocation = WindowStartupLocation.Manual;
            win.Left = _rect.Left;
            win.Top = _rect.Top;
            win.Width = _rect.Width;
            win.Height = _rect.Height;
        }
    }
}
