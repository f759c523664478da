/*
 * Code-behind for a print-setting view bound to PrintTagViewModel. On load it loads the view model
 * data and sets the prepackage panel to match PriceTagModel.IsPrintPrePackage, calling the toggle
 * handlers directly with null arguments. Escape closes the host window, Return runs SaveCommand,
 * and the step button runs StepCommand on the view model cached at load.
 */
#region using

using K.CashierModule.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

#endregion

namespace K.CashierModule.Views
{
    /// <summary>
    /// 打印设置功能界面交互逻辑
    /// </summary>
    public partial class PrintTagView : UserControl
    {
        public PrintTagView()
        {
            this.InitializeComponent();
        }

        private PrintTagViewModel vm;
        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is PrintTagViewModel vmm)
            {
                vm = vmm;
                vm.LoadData();

                if(vmm != null)
                {
                    // Only an explicit false collapses the panel; true, or a null PriceTagModel,
                    // makes the comparison fail and expands it.
                    if (vmm.PriceTagModel?.IsPrintPrePackage == false)
                    {
                        // The handlers ignore sender and args, so passing null is enough to reuse
                        // them here.
                        this.toggPrintPrePackage_Unchecked(null, null);
                    }
                    else
                    {
                        this.toggPrintPrePackage_Checked(null, null);
                    }
                }
            }
        }

        #region 快捷键支持
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            #region 键盘快捷键

            if (e.Key == Key.Escape)
            {
                Window window = System.Windows.Window.GetWindow(this);
                window?.Close();
            }

            else if (e.Key == Key.Return)//回车
            {
                var vmm = this.DataContext as PrintTagViewModel;
                if (vmm != null)
                {
                    vmm.SaveCommand.Execute();
                }
            }

            #endregion

            base.OnPreviewKeyDown(e);
        }
        #endregion

        private void toggPrintPrePackage_Checked(object sender, RoutedEventArgs e)
        {
            this.panPluInfo.Visibility = System.Windows.Visibility.Visible;
            // Height is set together with Visibility: 225 when shown, 0 when collapsed.
            this.panPluInfo.Height = 225;
        }

        private void toggPrintPrePackage_Unchecked(object sender, RoutedEventArgs e)
        {
            this.panPluInfo.Visibility = System.Windows.Visibility.Collapsed;
            this.panPluInfo.Height = 0;
        }

        private void btnStep_Click(object sender, RoutedEventArgs e)
        {
            // Uses vm as cached in this_Loaded rather than the current DataContext.
            vm.StepCommand.Execute();
        }
    }
}
