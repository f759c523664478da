/*
 * Drives a confirm dialog from the ConfirmDialogViewModel found in its DataContext. On load it
 * copies the first two button infos onto closebtn and okbtn, sets the title's visibility and
 * bottom margin, and takes keyboard focus. Later, Enter or Escape is turned into a key name and
 * matched against each button's KeyTxt to run CloseCommand or OkCommand. Keys do nothing until the
 * Loaded handler has stored the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using K.Controls.Controls;
using K.WindowShell.ViewModels.Dialogs;

namespace K.WindowShell.Views.Dialogs
{
    /// <summary>
    /// ConfirmDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ConfirmDialog : UserControl
    {
        /// <summary>
        /// Stays null until UserControl_Loaded finds a ConfirmDialogViewModel; while it is null,
        /// OnPreviewKeyDown ignores every key.
        /// </summary>
        ConfirmDialogViewModel vm;

        public ConfirmDialog()
        {
            InitializeComponent();
            this.Unloaded += (o, e) =>
            {
                
            };
        }
        

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (vm != null)
            {
                // Index 1 is read below, so at least two button infos are required.
                if (vm.ConfirmDialogModel.BtnInfos.Count > 1)
                {
                    string key = "";
                    switch (e.Key)
                    {
                        case Key.Enter:
                            key = "Enter";
                            break;
                        case Key.Escape:
                            key = "Esc";
                            break;
                        default:
                            break;
                    }
                    // Both checks run, so if both KeyTxt values match the same key, CloseCommand
                    // and then OkCommand both execute. Example: KeyTxt "Esc" on button 0 and
                    // "Enter" on button 1 makes Escape close and Enter confirm.
                    if (key == vm.ConfirmDialogModel.BtnInfos[0].KeyTxt)
                    {
                        vm.CloseCommand.Execute();
                        e.Handled = true;
                    }
                    if (key == vm.ConfirmDialogModel.BtnInfos[1].KeyTxt)
                    {
                        vm.OkCommand.Execute();
                        e.Handled = true;
                    }
                }
            }

            // Runs even when a command has handled the key.
            base.OnPreviewKeyDown(e);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            ConfirmDialogViewModel vm = this.DataContext as ConfirmDialogViewModel;
            if (vm != null)
            {
                this.vm = vm;

                // Only exactly two infos are copied; any other count keeps the texts set in XAML.
                if (vm.ConfirmDialogModel.BtnInfos.Count == 2)
                {
                    closebtn.Text = vm.ConfirmDialogModel.BtnInfos[0].Text;
                    closebtn.KeyTxt = vm.ConfirmDialogModel.BtnInfos[0].KeyTxt;
                    okbtn.Text = vm.ConfirmDialogModel.BtnInfos[1].Text;
                    okbtn.KeyTxt = vm.ConfirmDialogModel.BtnInfos[1].KeyTxt;
                }

                if (String.IsNullOrEmpty(vm.ConfirmDialogModel.Title))
                {
                    tbTitle.Visibility = Visibility.Hidden;
                    tbTitle.Margin = new Thickness(0);
                }
                else
                {
                    tbTitle.Visibility = Visibility.Visible;
                    tbTitle.Margin = new Thickness(0, 0, 0, 20);
                }


                // Overrides the margin chosen above: the 20-unit gap under the title is kept only
                // when both Title and Message are non-empty.
                if ((String.IsNullOrEmpty(vm.ConfirmDialogModel.Title) || String.IsNullOrEmpty(vm.ConfirmDialogModel.Message)))
                {
                    tbTitle.Margin = new Thickness(0);
                }
                else
                {
                    tbTitle.Margin = new Thickness(0, 0, 0, 20);
                }
                // Focus lets this control receive OnPreviewKeyDown before any child has focus.
                this.Focusable = true;
                this.Focus();
                

            }
        }
    }
}
