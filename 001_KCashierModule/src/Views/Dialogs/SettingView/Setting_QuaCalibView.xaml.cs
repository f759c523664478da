/*
 * Code-behind for the calibration view. On load it calls grid.Apply and, when the DataContext is a
 * Setting_QuaCalibViewModel, runs its load command.
 */
using K.CashierModule.ViewModels.Dialogs.SettingView;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;

namespace K.CashierModule.Views.Dialogs.SettingView
{
    /// <summary>
    /// 矫正界面
    /// </summary>
    public partial class Setting_QuaCalibView : UserControl
    {
        public Setting_QuaCalibView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            grid.Apply();
            if (this.DataContext is Setting_QuaCalibViewModel vm)
            {
                // Unlike the sibling setting views, this one passes itself as the command
                // parameter.
                vm?.LoadCmd.Execute(this);//加载后台图片
            }
        }
    }
}
