/*
 * Code-behind for the printer template settings page: it builds the XAML content, and once loaded
 * hands its grid to AutoControl.
 */
using K.CashierModule.ViewModels.Dialogs.SettingView;
using K.Controls.Controls;
using System.Drawing.Printing;

using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs.SettingView
{
    /// <summary>
    /// 打印机模板设置页面
    /// </summary>
    public partial class Setting_AllTemplateView : UserControl
    {
        public Setting_AllTemplateView()
        {
            this.InitializeComponent();
        }
        private void Self_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded, after InitializeComponent has created the named grid.
            AutoControl.Apply(this.grid);
        }
    }
}
