/*
 * Connects a payment dialog to its view model. On load it applies AutoControl to the grid and
 * passes itself to LoadMethod. Key presses are logged and mapped to closing, paying or moving the
 * pay-way selection. Edits in either text box clear the tip, and the on-screen keyboard's margin
 * changes when its layout key is pressed.
 */
using J.Wpf.Services.Dialogs;
using K.CashierModule.ViewModels.CommonDialog.Pay;
using K.Controls.Controls;
using K.Controls.Properties;
using K.Service.Dtos;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace K.CashierModule.Views.CommonDialog.Pay
{
    /// <summary>
    /// TikTokPayDialog.xaml 的交互逻辑
    /// </summary>
    public partial class TikTokPayDialog : UserControl
    {
        public TikTokPayDialog()
        {
            InitializeComponent();
        }
        TikTokPayDialogViewModel vm;
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Every key is logged before any handling, including keys that are then ignored.
            vm?.logger?.Info($"当前按键内容: {e.Key}");
            if (e.Key == Key.Escape)//快捷键事件
            {
                // Escape, like the close button, closes the whole hosting window directly rather
                // than going through a view model command.
                Window.GetWindow(this)?.Close();
                e.Handled = true;
            }
            if (e.Key == Key.Return)
            {
                vm.Pay();
                e.Handled = true;
            }
            if (e.Key == Key.Up)
            {
                // The direction is passed as the command parameter, "up" or "down".
                vm.SelectPayWayCmd.Execute("up");
                e.Handled = true;
            }
            if (e.Key == Key.Down)
            {
                vm.SelectPayWayCmd.Execute("down");
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            K.Controls.Controls.AutoControl.Apply(grid);
            if (this.DataContext is TikTokPayDialogViewModel vm)
            {
                this.vm = vm;
                vm.LoadMethod(this);
            }
        }

        private void txt_TextChanged(object sender, TextChangedEventArgs e)
        {
            vm.TikTokPayDialogModel.TipTxt = "";
        }

        private void txtNum_TextChanged(object sender, TextChangedEventArgs e)
        {
            vm.TikTokPayDialogModel.TipTxt = "";
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }
        private void keyboard_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is KeyBorder txt && txt.DataContext != null)
            {
                string keyContent = txt.DataContext?.ToString();
                if (!string.IsNullOrEmpty(keyContent))
                {
                    // The key text is compared case-insensitively, so "abc" also matches and gives
                    // the keyboard a 10-unit margin on both sides. "123" sets a 228-unit left
                    // margin and no right margin, and any other key leaves the margin unchanged.
                    if (keyContent.ToUpper() == "ABC")
                    {
                        keyboard.Margin = new Thickness(10, 0, 10, 0);
                    }
                    else if (keyContent.ToUpper() == "123")
                    {
                        keyboard.Margin = new Thickness(228, 0, 0, 0);
                    }

                }
            }
        }
    }
}
