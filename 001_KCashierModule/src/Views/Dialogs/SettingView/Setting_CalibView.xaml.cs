/*
 * Code-behind for the printer calibration page: once loaded it applies AutoControl to the grid,
 * runs the view model's load command with this view, then overlays a canvas adorner on the border.
 */
using K.CashierModule.ViewModels.Dialogs.SettingView;
using K.Controls.Controls;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace K.CashierModule.Views.Dialogs.SettingView
{
    /// <summary>
    /// 修改打印机Cailv
    /// </summary>
    public partial class Setting_CalibView : UserControl
    {
        public Setting_CalibView()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            // With a null DataContext or one of another type, neither the load command nor the
            // adorner runs.
            if (this.DataContext is Setting_CalibViewModel vm)
            {
                vm?.LoadCmd.Execute(this);
                var adornerLayer = AdornerLayer.GetAdornerLayer(this.border); //获取adornerLayer
                adornerLayer.Add(new K.Controls.Controls.CanvasAdorner.CanvasAdorner(this.border));
            }

        }
    }
}
