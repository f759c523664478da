/*
 * Code-behind for a scan-order dialog. On Loaded it focuses txt and passes itself to the view
 * model's LoadData. Esc closes the host window, Enter runs SaveCommand and F5 runs GuideCommand.
 */
using K.CashierModule.ViewModels.Dialogs;
using K.Controls.Controls;
using K.Core.Definition;
using K.Core.Tools;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.CashierModule.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ScanOrderDialog.xaml
    /// </summary>
    public partial class ScanOrderDialog : UserControl
    {
        private ScanOrderDialogViewModel vm;
        public ScanOrderDialog()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(grid);
            // 自动聚焦
            txt.Focus();
            if (this.DataContext is ScanOrderDialogViewModel viewmodel)
            {
                vm = viewmodel;
                viewmodel.LoadData(this);

            }
        }
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            //更新中禁止使用任何鍵盤///
            if (vm?.ScanOrderModel.ShowLoadingVis == true) return;
            // Keys are not marked handled, so the event still reaches child controls. Enter runs
            // SaveCommand even while the user is typing in txt.
            switch (e.Key)
            {
                case Key.Escape:
                    Window.GetWindow(this)?.Close();
                    break;
                case Key.Return:
                    vm?.SaveCommand.Execute();
                    break;
                case Key.F5:
                    vm?.GuideCommand.Execute();
                    break;
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Clicking the image closes the host window, the same as Esc.
        /// </summary>
        private void Image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Window.GetWindow(this)?.Close();
        }
    }
}
