/*
 * Code-behind for a view with two text boxes, server and port, that works with a
 * SetServerViewModel. When the control loads, it takes the view model from DataContext and puts
 * the caret at the end of the server text, selecting all of it when the model asks. It also
 * registers close, OK and focus actions with QuickKeyManager. Every key press is forwarded to that
 * manager through OnPreviewKeyDown, and each text change sets the view model's BtnIsEnabled flag.
 */
using K.SystemInitModule.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.SystemInitModule.Views
{
    /// <summary>
    /// Interaction logic for SetServerView.xaml
    /// </summary>
    public partial class SetServerView : UserControl
    {
        private SetServerViewModel vm;

        public SetServerView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // F2 and F5 jump to the server and port boxes. The key is still passed to
            // QuickKeyManager below, so any quick key bound to either key also runs.
            if (e.Key == Key.F2)
            {
                server.Focus();
                server.SelectAll();
            }
            else if (e.Key == Key.F5)
            {
                port.Focus();
                port.SelectAll();
            }
            Core.Definition.QuickKeyManager.Instance.Exec(this.GetType(), Convert.ToInt32(e.Key));
            base.OnPreviewKeyDown(e);
        }
        //通过两个文本框判断是否显示保存按钮
        private void Grid_TextChanged(object sender, TextChangedEventArgs e)
        {
            // vm is only assigned in UserControl_Loaded, so text changes raised before loading
            // return here instead of touching it.
            if (!this.IsLoaded) return;
            if (string.IsNullOrWhiteSpace(server.Text) || string.IsNullOrWhiteSpace(port.Text))
            {
                vm.BtnIsEnabled = false;
            }
            else
            {
                vm.BtnIsEnabled = true;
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
            if (this.DataContext is SetServerViewModel vm)
            {
                this.vm = vm;

                server.Focus();
                server.SelectionStart = server.Text.Length;
                vm.logger.Info("SetServerView.sep1");
                if (vm.SetServerModel.IsTextSelectAll)
                {
                    server.SelectAll();
                }

                Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.SetServerView_Close, () =>
                {
                    vm?.UpCommand.Execute();
                });


                Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.SetServerView_Ok, () =>
                {
                    // OK goes ahead only when both model values are non-empty. Otherwise focus
                    // moves to the first empty box in order, server then port, and DownCommand is
                    // not run.
                    if (string.IsNullOrEmpty(vm.SetServerModel.Server))
                    {
                        server.Focus();
                        return;
                    }
                    if (string.IsNullOrEmpty(vm.SetServerModel.Port))
                    {
                        port.Focus();
                        return;
                    }
                    vm?.DownCommand.Execute();
                });

                Core.Definition.QuickKeyManager.Instance.AddKeyOperate(Core.Definition.QuickKeyDefined.SetServerView_SetServer, () =>
                {
                    server.Focus();
                });
            }
        }
    }
}
