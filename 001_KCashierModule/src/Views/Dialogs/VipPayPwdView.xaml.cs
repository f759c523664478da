/*
 * Collects a member's payment password and hands it to VipPayPwdViewModel. The view model is taken
 * from DataContext when the control loads; the view then subscribes to its OnCheckError event and
 * unsubscribes when unloaded. Enter or the confirm button copies the password text into the model
 * and runs OkCommand. Escape, the close button or the image click close the hosting window. Typing
 * clears any shown tip and restores the normal brushes.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// VipPayPwdView.xaml 的交互逻辑
    /// </summary>
    public partial class VipPayPwdView : UserControl
    {
        /// <summary>
        /// Null until Loaded finds a VipPayPwdViewModel in DataContext; handlers check it, so
        /// confirming or typing before load does nothing.
        /// </summary>
        VipPayPwdViewModel vm;

        public VipPayPwdView()
        {
            InitializeComponent();
            // Detaches from the view model's event so that the view model does not keep calling
            // back into a view that has been removed.
            this.Unloaded += (o, s) =>
            {
                if (vm != null)
                {
                    vm.OnCheckError -= UpdateUIByError;
                }
            };
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Enter goes through the same path as the confirm button; null arguments are
                // passed because btn_Click does not use them.
                btn_Click(null, null);
            }
            else if (e.Key == Key.Escape)
            {
                // GetWindow returns null when the control is not hosted in a window, and the close
                // is then skipped.
                Window.GetWindow(this)?.Close();
            }
            base.OnKeyDown(e);
        }
        /// <summary>
        /// 确认支付密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (vm != null)
                {
                    // The password is copied into the model only here, just before OkCommand runs,
                    // so the model holds the text as it was at the moment of confirming.
                    vm.VipPayPwdModel.Code = txt.PasswordStr;
                    vm.OkCommand.Execute();
                    // Refocusing and selecting all lets the user type straight over a rejected
                    // password.
                    txt.Focus();
                    txt.SelectAll();
                }
            }
            catch(Exception ce)
            {

            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            var model = this.DataContext as VipPayPwdViewModel;
            if (model != null)
            {
                vm = model;
                txt.Focus();
                vm.OnCheckError += UpdateUIByError;
            }
        }

        private void Image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }

        /// <summary>
        /// 更新页面
        /// </summary>
        private void UpdateUIByError()
        {
            // Selecting the whole text after a failed check means the next keystroke replaces it.
            txt.SelectAll();
        }

        /// <summary>
        /// 关闭按钮点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }

        /// <summary>
        /// 密码文本框变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This runs once per shown tip: after ShowTip is cleared, further keystrokes skip the
            // block until the tip is shown again.
            if (vm?.VipPayPwdModel.ShowTip == true)
            {
                vm.VipPayPwdModel.ShowTip = false;
                vm.VipPayPwdModel.TextForegroundBrush = Application.Current.Resources["FFFFFF80_31353C_FFFFFF_333333_Brush"].ToString();
                vm.VipPayPwdModel.TextSelectBrush = Application.Current.Resources["F1C87FF_1C87FF_ED7C32_1C87FF_Brush"].ToString();
            }
        }
    }
}
