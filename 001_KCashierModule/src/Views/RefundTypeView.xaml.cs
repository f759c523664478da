using K.CashierModule.ViewModels;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views
{
    /// <summary>
    /// RefundTypeView.xaml 的交互逻辑
    /// </summary>
    public partial class RefundTypeView : UserControl
    {
        public RefundTypeView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is RefundTypeViewModel vm)
            {
                Focusable = true;
                Focus();
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // The page is hosted in BaseDialog, so this closes that dialog's window.
            Window.GetWindow(this)?.Close();
        }
    }
}
