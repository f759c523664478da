/*
 * Drives the AI settings dialog and the layout of its on-screen keyboard. Loaded takes the
 * Setting_AIViewModel from the data context, runs LoadCmd with this view, picks the open or closed
 * keyboard layout, then hooks AiList selection changes and runs that handler once. The open layout
 * is a 540-pixel keyboard row, a -20 bottom margin on the scroll viewer and KeyBoardDownIcon; the
 * closed one is a zero-height row, a 20 margin and KeyBoardUpIcon.
 * keyboardbg_PreviewMouseLeftButtonUp switches between the two, and the click, key and focus
 * handlers call it depending on keyboard.Visibility.
 */
using System.Windows;
using System.Windows.Input;
using K.CashierModule.ViewModels.Dialogs.SettingView;
using System.Windows.Media;
using System.Windows.Controls;
using K.Core.Common;
using K.Controls.Controls;
using System.Windows.Threading;
using System.Windows.Controls.Primitives;

namespace K.CashierModule.Views.Dialogs.SettingView
{
    /// <summary>
    /// Setting_AIView.xaml 的交互逻辑
    /// </summary>
    public partial class Setting_AIView : UserControl
    {
        private Setting_AIViewModel _vm;


        public Setting_AIView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            _vm = DataContext as Setting_AIViewModel;
            AutoControl.Apply(grid);

            _vm?.LoadCmd.Execute(this);

            // The keyboard opens only when AI is on, the store box is enabled and the view model's
            // virtual keyboard option is set; every other case gets the closed layout.
            if (_vm.IsOpenAi && storeTextbox.IsEnabled)
            {
                if (_vm?.IsOpenVirtualKeyboard ?? false)
                {
                    storeTextbox.Focus();
                    scrolls.Margin = new Thickness(20, 0, 20, -20);
                    keyRow.Height = new GridLength(540);
                    _vm.KeyIcon = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
                    keyboard.Visibility = Visibility.Visible;
                }
                else
                {
                    scrolls.Margin = new Thickness(20, 0, 20, 20);
                    keyRow.Height = new GridLength(0);
                    _vm.KeyIcon = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
                    keyboard.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                scrolls.Margin = new Thickness(20, 0, 20, 20);
                keyRow.Height = new GridLength(0);
                _vm.KeyIcon = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
                keyboard.Visibility = Visibility.Collapsed;
            }

            AiList.SelectionChanged += AIList_SelectionChanged;
            // Called directly with null arguments so the binding label and share flag match the
            // loaded selection; the handler never reads its arguments.
            AIList_SelectionChanged(null,null);
            // Falls back to the first item when no device type is loaded or AI is off; since the
            // handler is already subscribed, it runs again if this changes the selection.
            if (string.IsNullOrEmpty(_vm.DeviceType) || !_vm.IsOpenAi) { AiList.SelectedIndex = 0; }
            // Copied after the layout was chosen, so this load used the view model's earlier value
            // and later keyboard decisions use the global one.
            _vm.IsOpenVirtualKeyboard = GlobalClass.IsOpenVirtualKeyboard;
        }
        private void AIList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_vm != null && _vm.IsOpenAi)
            {
                // Label order: a bound device shows the unbind text; otherwise DeviceType "0"
                // shows the bind text and any other value the activate text.
                _vm.BindingText = _vm?.IsBind ?? false ? "解绑" : _vm?.DeviceType == "0" ? "绑定" : "激活";
                _vm.IsShare = _vm.SelectAiType?.IsShare ?? false; 

                // The store box takes focus and selects its text only when a device type is set
                // and differs from the trial device type.
                if (_vm.TrialDeviceType == _vm.DeviceType || _vm.DeviceType == null)
                    return;
                storeTextbox.Focus();
                storeTextbox.SelectAll();
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // While the loading overlay is shown no key is handled here, so Return is not
            // swallowed either.
            if (_vm.ShowLoadingVis == Visibility.Visible)
                return;
            if(e.Key == Key.Return && keyboard.Visibility == Visibility.Visible)
            {
                // With the keyboard shown, Return from one of the four input fields closes it,
                // because the toggle always hides a visible keyboard.
                if (storeTextbox.IsFocused || minWeight.IsFocused || minCondiction.IsFocused || percount.IsFocused)
                    keyboardbg_PreviewMouseLeftButtonUp();
            }

            if (e.Key == Key.Return)
            {
                // Marking Return handled in the preview pass keeps it from reaching the focused
                // control's own key handling.
                e.Handled = true;
            }
        }

        private void keyboardbg_PreviewMouseLeftButtonUp()
        {
            // A Hidden keyboard matches neither case and leaves the layout unchanged.
            switch (keyboard.Visibility)
            {
                case Visibility.Visible:
                    scrolls.Margin = new Thickness(20, 0, 20, 20);
                    keyRow.Height = new GridLength(0);
                    _vm.KeyIcon = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
                    keyboard.Visibility = Visibility.Collapsed;
                    break;
                case Visibility.Collapsed:
                    scrolls.Margin = new Thickness(20, 0, 20, -20);
                    keyRow.Height = new GridLength(540);
                    _vm.KeyIcon = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
                    keyboard.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void textbox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // This only opens the keyboard, never closes it, and only when the virtual keyboard
            // option is on; the focused field then gets its text selected and is scrolled into
            // view, bottom for the weight and condition boxes, top for the store box.
            if(keyboard.Visibility == Visibility.Collapsed)
            {
                if(_vm?.IsOpenVirtualKeyboard??false)
                    keyboardbg_PreviewMouseLeftButtonUp();
            }

            if (minWeight.IsFocused)
            {
                minWeight.Focus();
                minWeight.SelectAll();
                scrolls.ScrollToBottom();
            }
            else if (minCondiction.IsFocused)
            {
                minCondiction.Focus();
                minCondiction.SelectAll();
                scrolls.ScrollToBottom();
            }
            else if (storeTextbox.IsFocused)
            {
                storeTextbox.Focus();
                storeTextbox.SelectAll();
                scrolls.ScrollToTop();
            }
        }

        private void toggleAI_Click(object sender, RoutedEventArgs e)
        {
            // Same rule as on load, except that here the store box must not be read-only instead
            // of having to be enabled.
            if (_vm.IsOpenAi && !storeTextbox.IsReadOnly)
            {
                if (_vm?.IsOpenVirtualKeyboard ?? false)
                {
                    storeTextbox.Focus();
                    scrolls.Margin = new Thickness(20, 0, 20, -20);
                    keyRow.Height = new GridLength(540);
                    _vm.KeyIcon = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
                    keyboard.Visibility = Visibility.Visible;
                }
                else
                {
                    scrolls.Margin = new Thickness(20, 0, 20, 20);
                    keyRow.Height = new GridLength(0);
                    _vm.KeyIcon = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
                    keyboard.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                scrolls.Margin = new Thickness(20, 0, 20, 20);
                keyRow.Height = new GridLength(0);
                _vm.KeyIcon = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
                keyboard.Visibility = Visibility.Collapsed;
            }
        }
        private void ButtonCommon_Click(object sender, RoutedEventArgs e)
        {
            if(keyboard.Visibility == Visibility.Visible)
                keyboardbg_PreviewMouseLeftButtonUp();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            _vm.InputStoreNo = string.Empty;
        }

        private void storeTextbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Any change to the store number, even a single character, clears the previous tip.
            _vm.TipTxt = "";
        }

        private void minWeight_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Unlike textbox_PreviewMouseLeftButtonUp this toggles without checking the keyboard
            // option, so a click while the keyboard is shown hides it.
            keyboardbg_PreviewMouseLeftButtonUp();
            minWeight.Focus();
            minWeight.SelectAll();
            scrolls.ScrollToBottom();
        }

        private void storeTextbox_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Toggles unconditionally as well, then selects the store number and scrolls to the
            // top, where the box sits.
            keyboardbg_PreviewMouseLeftButtonUp();
            storeTextbox.Focus();
            storeTextbox.SelectAll();
            scrolls.ScrollToTop();
        }

        private void minCondiction_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Same toggle-then-select sequence as the weight box, scrolling to the bottom.
            keyboardbg_PreviewMouseLeftButtonUp();
            minCondiction.Focus();
            minCondiction.SelectAll();
            scrolls.ScrollToBottom();
        }

        private void btnAIPic_Click(object sender, RoutedEventArgs e)
        {
            _vm.AiImagesAdaptorCommand.Execute();
        }

        private void toggSetAIPic_Click(object sender, RoutedEventArgs e)
        {
            // When the current AI lacks picture support the toggle is forced off and a notice is
            // shown; IsShowAIPic is read only afterwards to decide whether to run the image
            // command.
            if(!_vm.CurrentAI.SupportAiPic)
            {
                toggSetAIPic.IsChecked = false;
                _vm.ShowNoSupportAIpic();
            }
            if (_vm.IsShowAIPic)
            {
                btnAIPic_Click(null,null);
            }
        }

        private void toggleSetAIPreLearning_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as the picture toggle: forced off with a notice when unsupported, then
            // IsAiPreLearningOpen decides whether the pre-learning command runs.
            if (!_vm.CurrentAI.SupportAiPreLearning)
            {
                ToggleSetAiPreLearning.IsChecked = false;
                _vm.ShowNoSupportAiPreLearning();
            }
            if (_vm.IsAiPreLearningOpen)
            {
                _vm.AiPreLearningCommand.Execute();
            }
        }

        private void percount_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Same open-only logic as textbox_PreviewMouseLeftButtonUp, applied to the per-count
            // box alone.
            if (keyboard.Visibility == Visibility.Collapsed)
            {
                if (_vm?.IsOpenVirtualKeyboard ?? false)
                    keyboardbg_PreviewMouseLeftButtonUp();
            }

            if (percount.IsFocused)
            {
                percount.Focus();
                percount.SelectAll();
                scrolls.ScrollToBottom();
            }
        }

        private void percountI_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Toggles without checking the keyboard option, then focuses the per-count box and
            // scrolls to the bottom.
            keyboardbg_PreviewMouseLeftButtonUp();

            percount.Focus();
            percount.SelectAll();
            scrolls.ScrollToBottom();
        }
    }
}
