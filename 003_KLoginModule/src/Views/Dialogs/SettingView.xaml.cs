/*
 * Server settings dialog code-behind that keeps the server and port boxes in step with
 * SettingViewModel. Loaded stores the view model and puts the caret at the end of the server box.
 * Text changes in the grid enable the button only while both boxes hold non-whitespace text.
 * Escape runs UpCommand, F1 focuses the server box, and Enter moves to the first empty field or,
 * when both fields are filled, runs DownCommand.
 */
using K.LoginModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.LoginModule.Views.Dialogs
{
    /// <summary>
    /// SettingView.xaml 的交互逻辑
    /// </summary>
    public partial class SettingView : UserControl
    {

        private SettingViewModel vm;
        
        public SettingView()
        {
            InitializeComponent();
        }
        #region  快捷键设置

        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Escape:
                    vm?.UpCommand.Execute();
                    break;
                case Key.F1:
                    server.Focus();
                    break;
                case Key.Return:
                    // Enter checks the view model's SetServerModel values rather than the boxes;
                    // e.g. Server filled and Port empty moves focus to the port box instead of
                    // submitting.
                    if (string.IsNullOrEmpty(vm.SetServerModel.Server))
                    {
                        server.Focus();
                    }
                    else if (string.IsNullOrEmpty(vm.SetServerModel.Port))
                    {
                        port.Focus();
                    }
                    else
                    {
                        vm?.DownCommand.Execute();
                    }
                    break;
                default:
                    break;
            }
            base.OnKeyDown(e);
        }
        #endregion

        private void Grid_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (vm != null)
            {
                if (string.IsNullOrWhiteSpace(server.Text) || string.IsNullOrWhiteSpace(port.Text))
                {
                    vm.BtnIsEnabled = false;
                    return;
                }
                else
                {
                    vm.BtnIsEnabled = true;
                }
                return;
            }  
        }

        private void btn_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void TextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is SettingViewModel vm)
            {
                this.vm = vm;
                server.Focus();
                // Setting SelectionStart to the text length places the caret after any server text
                // that is already present.
                server.SelectionStart = server.Text.Length;
            }
        }
    }
}
