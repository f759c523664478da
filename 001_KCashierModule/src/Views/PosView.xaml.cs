/*
 * Code-behind for a cashier view bound to PosViewModel. On load it builds the brushes that mark
 * the selected preset-column button, loads the view model data and restores the saved column
 * count. Clicking a column button restyles the three buttons and their split borders, then writes
 * the count back to PosModel.PreItemColCount. Escape closes the host window and Return runs
 * SaveCommand. Other handlers switch the preset-setting visibility flags, scroll back to the top
 * before opening dialogs and suppress the touch boundary bounce.
 */
#region

using J.Wpf.Services.Dialogs;
using K.CashierModule.ViewModels;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

#endregion

namespace K.CashierModule.Views
{
    /// <summary>
    /// 收银机功能界面交互逻辑
    /// </summary>
    public partial class PosView : UserControl
    {
        public PosView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Cached in this_Loaded; the toggle handlers read it instead of re-reading DataContext.
        /// </summary>
        private PosViewModel vm;
        /// <summary>
        /// Unselected background and foreground, then selected background and foreground. All four
        /// are filled in this_Loaded before SelectItemCol first applies them.
        /// </summary>
        Brush defualtBack;
        Brush defualtFor;
        Brush selectBack;
        Brush selectFor;
        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            defualtBack = new SolidColorBrush(Colors.Transparent);
            defualtFor = (Brush)Application.Current.Resources["InitFFFFFF80_Brush"];

            selectBack = (Brush)Application.Current.Resources["MainBtnBackBrush"];
            selectFor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFF"));

            if (this.DataContext is PosViewModel vmm)
            {
                vm = vmm;
                vmm.LoadData();

                // An empty saved count becomes "3" here only when GlobalClass.HasPreItem is true,
                // but InitPreItemCol applies the same default otherwise, so empty input ends as
                // "3" either way.
                string count = vmm?.PosModel.PreItemColCount;
                if (string.IsNullOrEmpty(count) && K.Core.Common.GlobalClass.HasPreItem)
                {
                    count = "3";
                }

                InitPreItemCol(count);


                //如果小于1024 宽度 则隐藏
                if (SystemParameters.PrimaryScreenWidth <= 1024)
                {
                    // On screens 1024 px wide or narrower, the third button and its separator are
                    // collapsed. SelectItemCol checks the width again so that case "3" does not
                    // re-show bdTwoSplit.
                    btnThree.Visibility = System.Windows.Visibility.Collapsed;
                    bdTwoSplit.Visibility = System.Windows.Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Only null or empty becomes "3"; any other value is passed on unchanged.
        /// </summary>
        void InitPreItemCol(string col)
        {
            if(string.IsNullOrEmpty(col))
            {
                col = "3";
            }
            SelectItemCol(col);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            #region 键盘快捷键

            // GetWindow returns null when the control is not hosted in a window, hence the
            // null-conditional close.
            if (e.Key == Key.Escape)
            {
                var window = Window.GetWindow(this);
                window?.Close();
            }

            else if (e.Key == Key.Return)
            {
                // Return runs SaveCommand, and the event still goes on to the base handler without
                // being marked handled.
                var vmm = this.DataContext as PosViewModel;
                if (vmm != null)
                {
                    vmm.SaveCommand.Execute();
                }
            }
            #endregion

            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// 选择显示的预置列列数
        /// </summary>
        /// <param name="type"></param>
        void SelectItemCol(string type)
        {
            // A button with no Tag yields null here and leaves the styling as it was.
            if (string.IsNullOrEmpty(type))
            {
                return;
            }

            // Each branch highlights one button and resets the other two. "3" hides bdOneSplit,
            // "5" hides both separators and "7" shows only bdOneSplit. Any value other than these
            // three changes nothing.
            if (type == "3")
            {
                btnFirst.Foreground = selectFor;
                btnFirst.Background = selectBack;
                btnTwo.Foreground = defualtFor;
                btnTwo.Background = defualtBack;
                btnThree.Foreground = defualtFor;
                btnThree.Background = defualtBack;

                bdOneSplit.Visibility = Visibility.Hidden;
                if (SystemParameters.PrimaryScreenWidth > 1024)
                {
                    bdTwoSplit.Visibility = Visibility.Visible;
                }
            }
            else if (type == "5")
            {
                btnFirst.Foreground = defualtFor;
                btnFirst.Background = defualtBack;
                btnTwo.Foreground = selectFor;
                btnTwo.Background = selectBack;
                btnThree.Foreground = defualtFor;
                btnThree.Background = defualtBack;

               bdOneSplit.Visibility = Visibility.Hidden;
                  bdTwoSplit.Visibility = Visibility.Hidden;

            }
            else if (type == "7")
            {
                btnFirst.Foreground = defualtFor;
                btnFirst.Background = defualtBack;
                btnTwo.Foreground = defualtFor;
                btnTwo.Background = defualtBack;
                btnThree.Foreground = selectFor;
                btnThree.Background = selectBack;

               bdOneSplit.Visibility = Visibility.Visible;
                bdTwoSplit.Visibility = Visibility.Hidden;
            }

           
        }

        private void btnCom_Click(object sender, RoutedEventArgs e)
        {
            // The Tag text is both applied and stored, so a tag matching no branch is still saved
            // to PreItemColCount.
            var type = (sender as FrameworkElement).Tag?.ToString();
            SelectItemCol(type);

            var vmm = this.DataContext as PosViewModel;
            if (vmm != null)
            {
                vmm.PosModel.PreItemColCount = type;
            }
        }

        private void ButtonCommon_Click(object sender, RoutedEventArgs e)
        {
            var vmm = this.DataContext as PosViewModel;
            if (vmm != null)
            {
                // Opens the preset item view through the view model's command.
                vmm?.ShowPreItemCommand.Execute();
            }
        }

        private void toggPreItem_Checked(object sender, RoutedEventArgs e)
        {
            // "1" shows the settings button and hides the panel. "0" or any other value hides the
            // button and shows the panel directly.
            if (vm.PosModel.Isclientsetpresetitem == "1")
            {
                vm.PosModel.ShowPreSettingBtn = true;
                vm.PosModel.ShowPreSettingPanel = false;
            }
            else
            {//0或者是其他不能修改
                vm.PosModel.ShowPreSettingBtn = false;
                vm.PosModel.ShowPreSettingPanel = true;
            }
        }

        private void toggPreItem_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking hides both the button and the panel, whatever Isclientsetpresetitem
            // holds.
            vm.PosModel.ShowPreSettingBtn = false;
            vm.PosModel.ShowPreSettingPanel = false;
        }

        private void btnDoubleScreen_Click(object sender, RoutedEventArgs e)
        {
            var vmm = this.DataContext as PosViewModel;
            if (vmm != null)
            {
                // Resets the scroller to the top before the dialog opens.
                scrolls.ScrollToVerticalOffset(0);

                vmm.dialogService.ShowDialog("Setting_DoubleScreentView");
            }
        }

        private void btnSetXdd_Click(object sender, RoutedEventArgs e)
        {
            var vmm = this.DataContext as PosViewModel;
            if (vmm != null)
            {
                scrolls.ScrollToVerticalOffset(0);

                vmm.XddCommand.Execute();
            }
        }

        private void scrolls_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            // Marking the event handled stops the window from shifting when touch scrolling
            // reaches the end of scrolls.
            e.Handled = true;
        }
    }
}
