/*
 * Code-behind for the save-template view. It switches between name editing and button mode through
 * the view model's IsShowEdit and IsBtnEdit flags and shows or hides an on-screen keyboard. The
 * edit button enters editing, selects the name text and opens the keyboard. Return leaves editing
 * and closes the keyboard, and the keyboard icon toggles it, swapping the icon resource to match.
 */
using K.CashierModule.Models;
using K.CashierModule.ViewModels.Dialogs.SettingView;
using K.Controls.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace K.CashierModule.Views.Dialogs.SettingView
{
    /// <summary>
    /// 保存模板
    /// </summary>
    public partial class Setting_SaveTemplateHotKeyView : UserControl
    {
        /// <summary>
        /// Assigned in Self_Loaded; the key and click handlers use it without a null check, so they
        /// need Loaded to have found this view model.
        /// </summary>
        Setting_SaveTemplateHotKeyViewModel vm = null;

        public Setting_SaveTemplateHotKeyView()
        {
            InitializeComponent();
        }

        private void Self_Loaded(object sender, RoutedEventArgs e)
        {
            grid.Apply();
            if (this.DataContext is Setting_SaveTemplateHotKeyViewModel vm)
            {
                this.vm = vm;
                vm.LoadCmd.Execute();
            }
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Only Return is acted on, and in the preview phase; the event is not marked handled,
            // so the focused control still receives it.
            if (e.Key == Key.Return)
            {
                vm.IsShowEdit = false;
                vm.IsBtnEdit = true;

                if (this.keyboard.Visibility == Visibility.Visible)
                    keyboardbg_PreviewMouseLeftButtonUp(null, null);
            }
        }
        private void keyboardbg_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.keyboard.Visibility == Visibility.Visible)
            {
                this.keyboard.Visibility = Visibility.Collapsed;
                // KeyBoardUpIcon is shown while the keyboard is collapsed and KeyBoardDownIcon
                // while it is visible.
                keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardUpIcon"];
            }
            else
            {
                this.keyboard.Visibility = Visibility.Visible;
                keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
            }
        }


        private void SimplePanel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void ButtonCommon_Click(object sender, RoutedEventArgs e)
        {
            vm.IsShowEdit = true;
            vm.IsBtnEdit = false;

            // Focus comes before SelectAll, so typing replaces the whole current name.
            this.txtName.Focus();
            this.txtName.SelectAll();

            keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
            this.keyboard.Visibility = Visibility.Visible;
        }

        private void txtName_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Tapping the name box only opens the keyboard and never closes it.
            if (this.keyboard.Visibility != Visibility.Visible)
            {
                keyboardbg.Source = (ImageSource)Application.Current.Resources["KeyBoardDownIcon"];
                this.keyboard.Visibility = Visibility.Visible;
            }
        }
    }
}
