/*
 * Code-behind for a password dialog. On load it focuses the password box port. Enter or the ok
 * button sends port.PasswordStr to PassWordValidCommand, then selects the text and colours it with
 * ErrorsValidBrush. Any edit calls ResetStyle, which clears the view model's tip and restores the
 * normal brushes. Escape or the cancel button closes the hosting window.
 */
using K.WindowShell.ViewModels.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using K.Controls.Controls;

namespace K.WindowShell.Views.Dialogs
{
    /// <summary>
    /// PasswordDialog.xaml 的交互逻辑
    /// </summary>
    public partial class PassWordDialog : UserControl
    {
        public PassWordDialog()
        {
            InitializeComponent();

        }

        private void Grid_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            this.grid.Apply();
            this.Focusable = true;
            this.Focus();
            // Focusing port after the control means typing goes straight into the password box.
            port.Focus();

        }


        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                //enter
                case System.Windows.Input.Key.Return:
                    {
                        ValidPassWord();
                        // Enter is marked handled, but the base OnKeyDown still runs afterwards.
                        e.Handled = true;
                    }
                    break;
                case System.Windows.Input.Key.Escape:
                    {
                        // Both arguments are passed as null; the handler does not use them.
                        ButtonUserControl_Click(null, null);
                        e.Handled = true;
                    }
                    break;
            }
            base.OnKeyDown(e);
        }
        public void ValidPassWord()
        {
            if (this.DataContext is PassWordDialogViewModel vm)
            {
                var str = port.PasswordStr;

                vm.PassWordValidCommand.Execute(str);
                // After the command runs, the text is always selected and painted with the error
                // brush, whatever the result. The next keystroke replaces the whole entry and
                // triggers ResetStyle.
                this.port.SelectAll();
                this.port.Foreground = Application.Current.Resources["ErrorsValidBrush"] as Brush;
                this.port.BorderBrush = Application.Current.Resources["ErrorsValidBrush"] as Brush;
            }
        }


        private void ResetStyle()
        {
            if (this.DataContext is PassWordDialogViewModel vm)
            {
                vm.PassWordDialogModel.ShowTip = false;
                vm.PassWordDialogModel.TipTxt = string.Empty;
            }
            this.port.Foreground = Application.Current.Resources["KeyActivateBackBrush"] as Brush;
            // A non-blank entry gets KeyActivateBackBrush for its border. An empty or
            // whitespace-only entry falls back to LoginBoderBrush.
            if (!string.IsNullOrWhiteSpace(this.port.Text))
            {
                this.port.BorderBrush = Application.Current.Resources["KeyActivateBackBrush"] as Brush;
            }
            else
            {
                this.port.BorderBrush = Application.Current.Resources["LoginBoderBrush"] as Brush;
            }
        }
        //输入框修改前提示信息
        private void port_TextChanged(object sender, TextChangedEventArgs e)
        {
            ResetStyle();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            ValidPassWord();
        }

        private void ButtonUserControl_Click(object sender, RoutedEventArgs e)
        {
            var window = Window.GetWindow(this);
            // GetWindow returns null when the control is not hosted in a window, and then nothing
            // is closed.
            window?.Close();
        }
    }
}
