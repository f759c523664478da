/*
 * Reinitialize dialog code-behind that routes key presses through the shared QuickKeyManager and
 * binds them to ReinitializeViewMdoel commands. On Loaded it applies AutoControl, takes focus,
 * stores the view model and runs its LoadCmd, then registers handlers for the Esc, Open,
 * Reinitialize and Upload keys. Clicking the border opens SettingView through the view model's
 * dialog service and reloads the data when that dialog answers Yes.
 */
using K.LoginModule.ViewModels.Dialogs;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.Core.Definition;
using K.Controls.Controls;
using K.Core.Common;
using J.Wpf.Services.Dialogs;

namespace K.LoginModule.Views.Dialogs
{
    /// <summary>
    /// ReinitializeView.xaml 的交互逻辑
    /// </summary>
    public partial class ReinitializeView : UserControl
    {
        private ReinitializeViewMdoel vm;
        #region  快捷键设置

       
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {                     
            // QuickKeyManager looks up handlers by this view's type and the integer key code; a
            // true result means an action ran, so the key is consumed in the preview phase before
            // child controls see it.
            if (QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key))) e.Handled = true;
            base.OnPreviewKeyDown(e);
        }


        #endregion
        public ReinitializeView()
        {
            InitializeComponent();          
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            this.Focusable = true;
            this.Focus();
            if (this.DataContext is ReinitializeViewMdoel viewModel)
            {
                this.vm = viewModel;
                // 加载数据
                vm.LoadCmd.Execute();
            }
            #region 快捷键操作
            // 按下Esc关闭弹窗
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReinitializeView_Esc, () =>
            {
                // The handlers read the vm field when they run, not when they are registered, so
                // they act on whichever view model Loaded stored.
                vm?.CloseCmd.Execute();
            });
            // 按下Open打开校验弹窗
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReinitializeView_Open, () =>
            {                
                vm.IsReOpenEyes = !vm.IsReOpenEyes;
                vm?.OpenVerifyCmd.Execute();
            });
            //按下Reinitialize通过用户名密码重刷
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReinitializeView_Reinitialize, () =>
            {
                vm?.ReInitializeCmd.Execute();
            });
            //按下Upload 主动上传日志
            QuickKeyManager.Instance.AddKeyOperate(QuickKeyDefined.ReinitializeView_Upload, () =>
            {
                vm?.UploadLogCmd.Execute();
            });   
            #endregion

        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            
            vm.dialogService.Show(nameof(SettingView), null, r =>
             {
                 if (r.Result == ButtonResult.Yes)
                 {
                     // Title_Businesses is cleared before LoadCmd runs again, so the reload after
                     // confirmed settings fills it anew.
                     vm.Title_Businesses = null;
                     vm?.LoadCmd.Execute();
                 }
             });
        }
    }
}
