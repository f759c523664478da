/*
 * Maps keys to the dialog's view model commands: Return runs ReLoginCommand and Escape runs
 * OffLoginCommand, once Loaded has stored the view model and focused the control.
 */
using K.LoginModule.ViewModels;
using K.LoginModule.ViewModels.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.LoginModule.Views.Dialogs
{
    /// <summary>
    /// WarningDialog.xaml 的交互逻辑
    /// </summary>
    public partial class WarningDialog : UserControl
    {
        /// <summary>
        /// Stays null until Loaded finds a WarningDialogViewModel DataContext, so keys pressed
        /// before then do nothing.
        /// </summary>
        private WarningDialogViewModel vm;

        public WarningDialog()
        {
            this.InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                    vm?.ReLoginCommand.Execute();
                    break;
                case Key.Escape:
                    vm?.OffLoginCommand.Execute();
                    break;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            K.Controls.Controls.AutoControl.Apply(grid);

            if (this.DataContext is WarningDialogViewModel dataContext)
            {
                vm = dataContext;

                // The control must be focusable and focused to receive key events without a click.
                this.Focusable = true;
                this.Focus(); //设置焦点
            }
        }
    }
}
