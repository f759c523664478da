namespace K.CashierModule.Views.Dialogs.SettingView
{
    using K.CashierModule.ViewModels.Dialogs.SettingView;
    using K.Controls.Controls;
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media;

    public partial class Setting_XddView : UserControl
    {
        private Setting_XddViewModel vm;

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (this.textboxNo.IsFocused)
                {
                    this.bdTbReturn.Focus();
                    this.bdTbReturn.SelectAll();
                }
                else if (this.bdTbReturn.IsFocused)
                {
                    this.bdTbXddPwd.Focus();
                    this.bdTbXddPwd.SelectAll();
                }
                else if (this.bdTbXddPwd.IsFocused)
                {
                    if (this.toggXddThired.IsChecked.Value)
                    {
                        this.toggXddThired_Checked(null, null);
                        return;
                    }
                    if (this.keyboard.Visibility == Visibility.Visible)
                    {
                        this.keyboardbg_PreviewMouseLeftButtonUp(null, null);
                    }
                }
                else if (this.xddtxt.IsFocused && (this.keyboard.Visibility == Visibility.Visible))
                {
                    this.keyboardbg_PreviewMouseLeftButtonUp(null, null);
                }
            }
        }
        private void keyboardbg_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            switch (this.keyboard.Visibility)
            {
                case Visibility.Collapsed:
                    {
                        this.scrolls.Margin = new Thickness(20.0, 0.0, 20.0, -20.0);
                        this.keyRow.Height = new GridLength(540.0);
                        this.keyboardbg1.Source = Application.Current.Resources["KeyBoardDownIcon"] as ImageSource;
                        this.keyboardbg2.Source = Application.Current.Resources["KeyBoardDownIcon"] as ImageSource;
                        this.keyboardbg3.Source = Application.Current.Resources["KeyBoardDownIcon"] as ImageSource;
                        this.xddthirdkeyboardbg.Source = Application.Current.Resources["KeyBoardDownIcon"] as ImageSource;
                        this.keyboard.Visibility = Visibility.Visible;
                        break;
                    }
                case Visibility.Visible:
                    {
                        this.scrolls.Margin = new Thickness(20.0, 0.0, 20.0, 20.0);
                        this.keyRow.Height = new GridLength(0.0);
                        this.keyboardbg1.Source = Application.Current.Resources["KeyBoardUpIcon"] as ImageSource;
                        this.keyboardbg2.Source = Application.Current.Resources["KeyBoardUpIcon"] as ImageSource;
                        this.keyboardbg3.Source = Application.Current.Resources["KeyBoardUpIcon"] as ImageSource;
                        this.xddthirdkeyboardbg.Source = Application.Current.Resources["KeyBoardUpIcon"] as ImageSource;
                        this.keyboard.Visibility = Visibility.Collapsed;
                        break;
                    }
                default:
                    {
                        break;
                    }
            }
        }
        private void textboxNo_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.keyboard.Visibility == Visibility.Collapsed)
            {
                if (this.vm?.IsOpenVirtualKeyboard ?? false)
                {
                    this.keyboardbg_PreviewMouseLeftButtonUp(null, null);
                }
            }
        }
        private void xddtxt_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.keyboard.Visibility == Visibility.Collapsed)
            {
                if (this.vm?.IsOpenVirtualKeyboard ?? false)
                {
                    this.keyboardbg_PreviewMouseLeftButtonUp(null, null);
                }
            }
            this.scrolls.ScrollToBottom();
            this.xddtxt.Focus();
            this.xddtxt.SelectAll();
        }
        private void toggXddThired_Checked(object sender, RoutedEventArgs e)
        {
            if (this.keyboard.Visibility == Visibility.Collapsed)
            {
                if (this.vm?.IsOpenVirtualKeyboard ?? false)
                {
                    this.keyboardbg_PreviewMouseLeftButtonUp(null, null);
                }
            }
            this.scrolls.ScrollToBottom();
            this.xddtxt.Focus();
            this.xddtxt.SelectAll();
        }
        private void toggXddThired_Unchecked(object sender, RoutedEventArgs e)
        {

        }
        private void Self_Loaded(object sender, RoutedEventArgs e)
        {
            AutoControl.Apply(this.grid);
            this.Focusable = true;
            this.Focus();
            Setting_XddViewModel vm = this.DataContext as Setting_XddViewModel;
            if (vm != null)
            {
                this.vm = vm;
                if (vm?.IsOpenVirtualKeyboard==true)
                {
                    this.scrolls.Margin = new Thickness(20.0, 0.0, 20.0, -20.0);
                    this.keyRow.Height = new GridLength(540.0);
                    this.keyboardbg1.Source = Application.Current.Resources["KeyBoardDownIcon"] as ImageSource;
                    this.keyboardbg2.Source = Application.Current.Resources["KeyBoardDownIcon"] as ImageSource;
                    this.keyboardbg3.Source = Application.Current.Resources["KeyBoardDownIcon"] as ImageSource;
                    this.xddthirdkeyboardbg.Source = Application.Current.Resources["KeyBoardDownIcon"] as ImageSource;
                }
                else
                {
                    this.scrolls.Margin = new Thickness(20.0, 0.0, 20.0, 20.0);
                    this.keyRow.Height = new GridLength(0.0);
                    this.keyboardbg1.Source = Application.Current.Resources["KeyBoardUpIcon"] as ImageSource;
                    this.keyboardbg2.Source = Application.Current.Resources["KeyBoardUpIcon"] as ImageSource;
                    this.keyboardbg3.Source = Application.Current.Resources["KeyBoardUpIcon"] as ImageSource;
                    this.xddthirdkeyboardbg.Source = Application.Current.Resources["KeyBoardUpIcon"] as ImageSource;
                }
                vm.LoadCmd.Execute(this);
            }
        }
    }
}
