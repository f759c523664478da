/*
 * Code-behind for a view with two input boxes, server and port, whose OK action checks the
 * UserAuthViewModel's UserCode and UserPwd. On load it applies AutoControl to the grid and hands
 * itself to the view model through LoadCmd. It then focuses the first box, registers close, focus
 * and OK actions with QuickKeyManager, and sets the model's BdHeight. Tab swaps focus between the
 * two boxes while other keys go to QuickKeyManager, and the GotFocus of each box updates the
 * model's PwdBoderBrush.
 */
using K.Controls.Controls;
using K.SystemInitModule.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.SystemInitModule.Views
{
    /// <summary>
    /// Interaction logic for UserAuthView.xaml
    /// </summary>
    public partial class UserAuthView : UserControl
    {
        private UserAuthViewModel vm;

        public UserAuthView()
        {
            InitializeComponent();
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Tab is always marked handled, so default focus traversal never runs. If neither box
            // has focus, Tab does nothing.
            if (e.Key == Key.Tab)
            {
                if (this.server.IsFocused)
                {
                    port.Focus();
                    port.SelectAll();
                }
                else if (port.IsFocused)
                {
                    server.Focus();
                    server.SelectAll();
                }
                e.Handled = true;
            }
            else if (Core.Definition.QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key)))
            {
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }
        private void Grid_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!this.IsLoaded) return;
            // Only the server box decides whether btn is enabled; the port text is not checked
            // here.
            if (string.IsNullOrWhiteSpace(server.Text))
            {
                btn.IsEnabled = false;
            }
            else
            {
                btn.IsEnabled = true;
            }
        }

        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            if (this.DataContext is UserAuthViewModel vm)
            {
                this.vm = vm;
                // 把视图交给视图模型（OK 时读密码框）
                vm.LoadCmd.Execute(this);
                this.Focusable = true;
                this.Focus();

                server.Focus();
                server.SelectAll();

                Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.UserAuthView_Close, () =>
                {
                    vm?.UpCommand.Execute();
                });

                Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.UserAuthView_SetUserName, () =>
                {
                    server.Focus();
                    server.SelectAll();
                });

                Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.UserAuthView_SetPwd, () =>
                {
                    port.Focus();
                    port.SelectAll();
                });

                // OK checks the model values in order, UserCode then UserPwd, and focuses and
                // selects the box for the first empty one. OKCommand runs only when both are
                // non-empty.
                Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.UserAuthView_Ok, () =>
                {
                    if (string.IsNullOrEmpty(vm.UserAuthModel.UserCode))
                    {
                        server.Focus();
                        server.SelectAll();
                        return;
                    }
                    if (string.IsNullOrEmpty(vm.UserAuthModel.UserPwd))
                    {
                        port.Focus();
                        port.SelectAll();
                        return;
                    }
                    vm?.OKCommand.Execute();
                });


                // BdHeight is 326 with the virtual keyboard open and 376 without, a difference of
                // 50.
                if (vm.IsOpenVirtualKeyboard)
                {
                    vm.UserAuthModel.BdHeight = 326;
                }
                else
                {
                    vm.UserAuthModel.BdHeight = 376;
                }
            }


        }

        public void ChangeTextBoderBrush()
        {
            // vm is null until this_Loaded assigns it, so a focus change before then leaves the
            // brush alone.
            if (vm != null)
            {
                if (this.server.IsFocused)
                {
                    // PwdBoderBrush holds a string, so the resource is stored through ToString.
                    // One resource key is used when server has focus and another when port has
                    // focus.
                    vm.UserAuthModel.PwdBoderBrush = Application.Current.Resources["FFFFFFF20_D4D5DA_FFFFFF20_D4D5DA_Brush"].ToString();
                    this.server.SelectAll();
                }
                else if (this.port.IsFocused)
                {
                    vm.UserAuthModel.PwdBoderBrush = Application.Current.Resources["F1C87FF_1C87FF_ED7C32_1C87FF_Brush"].ToString();
                    this.port.SelectAll();
                }
            }
        }
        private void server_GotFocus(object sender, RoutedEventArgs e)
        {
            ChangeTextBoderBrush();
        }

        private void port_GotFocus(object sender, RoutedEventArgs e)
        {
            ChangeTextBoderBrush();
        }
    }
}
