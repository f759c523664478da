using K.CashierModule.ViewModels.Dialogs.Vip;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs.Vip
{
    /// <summary>
    /// VipGiftVerificationView.xaml 的交互逻辑
    /// </summary>
    public partial class VipGiftVerificationView : UserControl
    {
        public VipGiftVerificationView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is VipGiftVerificationViewModel vm)
            {
                Focusable = true;
                Focus();
            }
        }
    }
}
