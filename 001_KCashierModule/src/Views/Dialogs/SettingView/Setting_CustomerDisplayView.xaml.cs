/*
 * Code-behind for the customer display settings screen: the constructor builds the XAML content,
 * and the Loaded handler passes the named grid to AutoControl.Apply; nothing else happens here.
 */
using K.CashierModule.ViewModels.Dialogs.SettingView;
using K.Controls.Controls;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs.SettingView
{
    /// <summary>
    /// 顾客屏显设置界面
    /// </summary>
    public partial class Setting_CustomerDisplayView : UserControl
    {
        public Setting_CustomerDisplayView()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
        }
    }
}
