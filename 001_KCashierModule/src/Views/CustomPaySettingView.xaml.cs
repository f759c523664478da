/*
 * Code-behind for a custom payment settings form whose text boxes are BorderTextBox controls found
 * in the visual tree of `list`. Loaded calls LoadData on the view model, then at ContextIdle
 * priority focuses and selects the first text box. Enter moves focus to the next box in visual
 * order, and on the last box it toggles the on-screen keyboard through keyControl_Click. Escape
 * closes the host window. The radio button runs CheckCustomPayCommand and refocuses the first box.
 * Tapping a tip icon moves the popup `kkk` to that item and sets its tip text.
 */
using K.CashierModule.ViewModels;
using K.Controls.Controls.Helper;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace K.CashierModule.Views
{
    /// <summary>
    /// CustomPaySettingView.xaml 的交互逻辑
    /// </summary>
    public partial class CustomPaySettingView : UserControl
    {
        /// <summary>
        /// Set only in Loaded. Every handler except ButtonCommon_Click and the "?." checks
        /// dereferences it without a null check.
        /// </summary>
        private CustomPaySettingViewModel _vm;
        public CustomPaySettingView()
        {
            InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Window win = Window.GetWindow(this);
                win?.Close();
            }
            if (e.Key == Key.Return)
            {
                // The boxes are searched again on each Enter, so rows that appear later are
                // included. With 3 boxes and focus on index 1, index 2 gets focus. With focus on
                // index 2, the keyboard toggles. If no box is focused, nothing happens.
                var gds = list.FindVisualChildren<Controls.Controls.BorderTextBox>().ToList();
                int count = gds.Count();
                for (int i = 0; i < count; i++)
                {
                    if (gds[i].IsFocused)
                    {
                        if (i + 1 < count)
                        {
                            gds[i + 1].Focus();
                            gds[i + 1].SelectAll();
                        }
                        else
                        {
                            // Passing nulls is allowed because the handler does not read its
                            // arguments.
                            keyControl_Click(null, null);
                        }
                        break;
                    }
                }
            }

        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            CustomPaySettingViewModel vm = this.DataContext as CustomPaySettingViewModel;
            if (vm != null)
            {
                this._vm = vm;
                this.Focusable = true;
                this.Focus();
                vm.LoadData();

                // ContextIdle defers the search until after layout and binding, when the text
                // boxes created for the loaded data exist.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    var tbs = list.FindVisualChildren<Controls.Controls.BorderTextBox>().ToList();
                    if (tbs.Count > 0)
                    {
                        tbs[0].Focus();
                        tbs[0].SelectAll();
                    }
                }), DispatcherPriority.ContextIdle, null);
            }
        }

        private void RadioButton_Click(object sender, RoutedEventArgs e)
        {
            _vm.CheckCustomPayCommand.Execute();
            // Deferred for the same reason as in Loaded, since running the command can change
            // which boxes are shown.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                var tbs = list.FindVisualChildren<Controls.Controls.BorderTextBox>().ToList();
                if (tbs.Count > 0)
                {
                    tbs[0].Focus();
                    tbs[0].SelectAll();
                }
            }), DispatcherPriority.ContextIdle, null);

        }

        private void ButtonCommon_Click(object sender, RoutedEventArgs e)
        {
            _vm?.ChoseFileCommand.Execute();
        }

        private void ShowTipAnimation_Path_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (sender is System.Windows.Controls.Border border)
            {
                if (border.DataContext is Models.UnionPayArg currentItem)
                {
                    // A single popup is reused and anchored to whichever border was tapped.
                    kkk.PlacementTarget = border;
                    kkk.IsOpen = true;
                    _vm.DataModel.TipTxt = currentItem.ShowTip;
                }
            }
        }

        private void keyControl_Click(object sender, RoutedEventArgs e)
        {
            // Showing the keyboard sets the bottom margin to 20 and the up icon. Hiding it
            // requires IsOpenVirtualKeyboard and sets the bottom margin to -20; otherwise the
            // keyboard stays shown.
            if (!_vm.DataModel.IsShowKeyboard)
            {
                this.scrolls.Margin = new Thickness(20, 0, 20, 20);
                _vm.DataModel.KeyIcon = Application.Current.Resources["KeyBoardUpIcon"] as ImageSource;
                _vm.DataModel.IsShowKeyboard = true;            
            }
            else
            {
                if (_vm?.IsOpenVirtualKeyboard??false)
                {
                    this.scrolls.Margin = new Thickness(20, 0, 20, -20);
                    _vm.DataModel.KeyIcon = Application.Current.Resources["KeyBoardDownIcon"] as ImageSource;
                    _vm.DataModel.IsShowKeyboard = false;
                }               
            }
        }
    }
}
