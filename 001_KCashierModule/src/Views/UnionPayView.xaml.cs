/*
 * UnionPay entry form. On Loaded it loads data without the flag and puts focus on txtsave. Enter
 * moves focus through the BorderTextBox fields inside list, and after the last field it toggles
 * the on-screen keyboard. Clicking an item makes it the only checked option. Clicking a tip border
 * opens the shared popup with that item's text. Esc closes the host window.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using K.CashierModule.Models;
using K.CashierModule.ViewModels;
using K.Controls.Controls;
using K.Controls.Controls.Helper;
using K.Core.Tools;

namespace K.CashierModule.Views
{
    /// <summary>
    /// UnionPayView.xaml 的交互逻辑
    /// </summary>
    public partial class UnionPayView : UserControl
    {
        UnionPayViewModel vm;
        public UnionPayView()
        {
            InitializeComponent();
        }
        private void this_Loaded(object sender, RoutedEventArgs e)
        {
            if (DataContext is UnionPayViewModel viewModel)
            {
                vm = viewModel;
                vm.LoadData(false);
            }

            txtsave.Focus();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Window.GetWindow(this)?.Close();
            }
            else if (e.Key == Key.Return)
            {
                // The fields are found in visual-tree order each time, so items added after
                // loading are included. If there are three boxes and focus is on index 1, focus
                // moves to index 2 and its text is selected. If focus is on index 2, the keyboard
                // is toggled instead.
                var tb = ControlsSearchHelper.FindVisualChildren<BorderTextBox>(list).ToList();
                int len = tb.Count();
                for (int i = 0; i < len; i++)
                {
                    if (tb[i].IsFocused)
                    {
                        #region Map Function TAB

                        if (i + 1 < len)
                        {
                            //TAB
                            tb[i + 1].Focus();
                            tb[i + 1].SelectAll();
                        }
                        else
                        {
                            keyboardbg_PreviewMouseLeftButtonUp(null, null);
                        }

                        #endregion
                        // Stops after the focused box is found. If no box has focus, Enter does
                        // nothing.
                        return;
                    }
                }

            }
        }

        /// <summary>
        /// 查询单号
        /// </summary>
        private void txtsave_MouseDown(object sender, MouseButtonEventArgs e)
        {
            vm.ShowQuery.Execute();
        }

        /// <summary>
        /// 单号输入框
        /// </summary>
        private void textboxNo_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// 切换键盘
        /// </summary>
        private void keyboardbg_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Only Visible and Collapsed are handled, so a Hidden keyboard is left as it is.
            switch (keyboard.Visibility)
            {
                case Visibility.Visible:
                    // When the keyboard is hidden, the bottom margin goes back to 20 and the icon
                    // is switched to the "up" arrow.
                    scrolls.Margin = new Thickness(20, 0, 20, 20);
                    vm.CurrentUnionArg.KeyIcon = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
                    keyboard.Visibility = Visibility.Collapsed;
                    break;
                case Visibility.Collapsed:
                    // The keyboard only opens when the view model allows it. A null vm counts as
                    // not allowed.
                    if (vm?.IsOpenVirtualKeyboard ?? false)
                    {
                        // The negative bottom margin lets the scroll area overlap the keyboard.
                        // Scrolling to the bottom then keeps the last fields in view.
                        scrolls.Margin = new Thickness(20, 0, 20, -20);
                        vm.CurrentUnionArg.KeyIcon = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
                        keyboard.Visibility = Visibility.Visible;
                        scrolls.ScrollToBottom();
                    }
                    break;
            }
        }

        /// <summary>
        /// 选中
        /// </summary>
        private void ItemsControl_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The click point is turned into the data item under it. A click on padding or a
            // non-UnionPayArg item returns null and changes nothing.
            var element = GetElementFromPoint(sender as ItemsControl, e.GetPosition(sender as ItemsControl)) as UnionPayArg;
            if (element != null)
            {
                // Clearing every Check before setting the clicked one gives single selection.
                vm?.CurrentUnionArg.UnionPayArg.ForEach(x => x.Check = false);
                element.Check = true;
            }
        }

        /// <summary>
        /// Walks up the visual tree from the hit element until it finds an item container. It
        /// returns null if it reaches the ItemsControl itself or runs out of parents.
        /// </summary>
        private object GetElementFromPoint(ItemsControl itemsControl, Point point)
        {
            UIElement obj = itemsControl.InputHitTest(point) as UIElement;
            while (obj != null)
            {
                if (obj == itemsControl)
                    return null;

                object item = itemsControl.ItemContainerGenerator.ItemFromContainer(obj);
                // ItemFromContainer returns DependencyProperty.UnsetValue for elements that are
                // not item containers, so the walk goes on to the parent.
                if (!item.Equals(DependencyProperty.UnsetValue))
                {
                    return item;
                }

                obj = VisualTreeHelper.GetParent(obj) as UIElement;
            }

            return null;
        }

        /// <summary>
        /// 选择证件
        /// </summary>
        private void ButtonCommon_Click(object sender, RoutedEventArgs e)
        {
            vm?.ChoseFileCommand.Execute();
        }

        /// <summary>
        /// 显示信息描述
        /// </summary>
        private void ShowTipAnimation_Path_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is Border border)
            {
                if (border.DataContext is UnionPayArg model)
                {
                    // One popup, kkk, is shared by every item. It is moved to the clicked border,
                    // and its text is taken from that item's ShowTip.
                    kkk.PlacementTarget = border;
                    kkk.IsOpen = true;
                    vm.DataModel.TipTxt = model.ShowTip;
                }
            }
        }

        private void scrolls_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            // Marking the event handled stops WPF from bouncing the window when a touch scroll
            // hits the end of the list.
            e.Handled = true;
        }
    }
}
