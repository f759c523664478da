/*
 * Code-behind for the load-template view. On Loaded it calls grid.Apply and then runs LoadCmd, but
 * only when the DataContext is a Setting_MoreTemplateHotKeyViewModel; for any other type the
 * command is skipped.
 */
using K.CashierModule.Models;
using K.CashierModule.ViewModels.Dialogs.SettingView;
using K.Controls.Controls;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs.SettingView
{
    /// <summary>
    /// 加载模板界面
    /// </summary>
    public partial class Setting_MoreTemplateHotKeyView : UserControl
    {
        public Setting_MoreTemplateHotKeyView()
        {
            InitializeComponent();
        }

        private void Self_Loaded(object sender, RoutedEventArgs e)
        {
            grid.Apply();
            (this.DataContext as Setting_MoreTemplateHotKeyViewModel)?.LoadCmd.Execute();
        }
    }
}
