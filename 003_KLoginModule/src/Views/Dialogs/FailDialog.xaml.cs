/*
 * Dialog code-behind that, once loaded, applies AutoControl to its grid, keeps the
 * FailDialogViewModel found in DataContext and takes keyboard focus so that Enter runs the view
 * model's OkCommand. Until Loaded has stored the view model, Enter runs nothing.
 */
using K.LoginModule.ViewModels.Dialogs;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.Core.Definition;

namespace K.LoginModule.Views.Dialogs
{
    /// <summary>
    /// FailDialog.xaml 的交互逻辑
    /// </summary>
    public partial class FailDialog : UserControl
    {
        private FailDialogViewModel vm;
        #region  快捷键设置
        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                 if (vm != null) vm.OkCommand.Execute();
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }
        #endregion
        public FailDialog()
        {
            InitializeComponent();
            
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            // Focus is taken only when the DataContext is the expected view model; otherwise vm
            // stays null and Enter is only marked handled.
            if (this.DataContext is FailDialogViewModel vm)
            {
                this.vm = vm;
                //设置控件可以接收键盘事件
                this.Focusable = true;
                //强制控件获取键盘焦点
                this.Focus();
            }
        }
    }
}
