/*
 * Drives the whole-allowance entry dialog. The code typed in txtCode is submitted through the view
 * model's SaveCommand by the button or by Enter. An error message left on the model after saving
 * switches the border and text to the error brush and selects the text for retyping. Any edit
 * clears the message and restores the normal brushes. Escape, the title, or the close image or
 * text dismiss the dialog.
 */
using K.CashierModule.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using K.Controls.Controls;

namespace K.CashierModule.Views
{
    /// <summary>
    /// WholeAllowanceView.xaml 的交互逻辑
    /// </summary>
    public partial class WholeAllowanceView : UserControl
    {
        WholeAllowanceViewModel vm;
        public WholeAllowanceView()
        {
            this.InitializeComponent();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {

            if (e.Key == Key.Enter)
            {
                // Enter reuses the button handler, and passing null arguments works because
                // btn_Click ignores both.
                btn_Click(null, null);
                e.Handled = true;//不处理其他内容
            }
            else if (e.Key == Key.Escape)
            {
                // Either vm or CloseCommand may be null, which makes Escape a no-op apart from
                // being marked handled.
                vm?.CloseCommand?.Execute();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var arg = this.DataContext as WholeAllowanceViewModel;
            if (arg != null)
            {
                vm = arg;
                // The code box gets focus with its text selected, so typing replaces any prefilled
                // value.
                txtCode.Focus();
                txtCode.SelectAll();
            }
        }

        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }

        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this).Close();
        }

        private void txtCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm != null)
            {
                // Clearing ErrMsg on each edit returns the dialog to its normal state before the
                // next save attempt.
                vm.WholeAllowanceModel.ErrMsg = "";
                bdGift.BorderBrush = (Brush)Application.Current.Resources["MangerGiftBorderBackBrush"];
                txtCode.Foreground = (Brush)Application.Current.Resources["MangerGiftTxtCodeForBrush"];

            }
        }

        private void title_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Reads DataContext directly rather than the vm field, so this works even before
            // Loaded has set the field.
            var arg = this.DataContext as WholeAllowanceViewModel;
            if (arg != null)
            {
                arg.CloseCommand.Execute();
                e.Handled = true;
            }
        }

        private void title_TouchDown(object sender, TouchEventArgs e)
        {
            var arg = this.DataContext as WholeAllowanceViewModel;
            if (arg != null)
            {
                arg.CloseCommand.Execute();
                e.Handled = true;
            }
        }

        private void btn_Click(object sender, EventArgs e)
        {
            if (vm != null)
            {
                vm.SaveCommand.Execute();
                // The check relies on ErrMsg as SaveCommand left it when Execute returned; an
                // empty message means no error styling is applied.
                if (!string.IsNullOrEmpty(vm.WholeAllowanceModel.ErrMsg))
                {
                    bdGift.BorderBrush= (Brush)Application.Current.Resources["MangerGiftBorderErrorBackBrush"];
                    txtCode.Foreground= (Brush)Application.Current.Resources["MangerGiftBorderErrorBackBrush"];
                    txtCode.SelectionBrush = (Brush)Application.Current.Resources["MangerGiftBorderErrorBackBrush"];
                    txtCode.SelectAll();
                }
            }
        }
    }
}
