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

    public partial class Setting_SmallTicketSettingView : UserControl
    {
        private Setting_SmallTicketSettingViewModel vm;

        public Setting_SmallTicketSettingView()
        {
            this.InitializeComponent();
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                this.vm.IsShowEdit = false;
                this.vm.IsBtnEdit = true;
                if (this.keyboard.Visibility == Visibility.Visible)
                {
                    this.keyboardbg_PreviewMouseLeftButtonUp(null, null);
                }
            }
        }
        private void keyboardbg_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.keyboard.Visibility == Visibility.Visible)
            {
                this.keyboard.Visibility = Visibility.Collapsed;
                this.keyboardbg.Source = Application.Current.Resources["KeyBoardUpIcon"] as ImageSource;
            }
            else
            {
                this.keyboard.Visibility = Visibility.Visible;
                this.keyboardbg.Source = Application.Current.Resources["KeyBoardDownIcon"] as ImageSource;
            }
        }
        private void SimplePanel_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        private void ButtonCommon_Click(object sender, RoutedEventArgs e)
        {
            if (this.vm != null)
            {
                this.vm.IsShowEdit = true;
                this.vm.IsBtnEdit = false;
            }
            this.txtName.Focus();
            this.txtName.SelectAll();
            this.keyboardbg.Source = Application.Current.Resources["KeyBoardDownIcon"] as ImageSource;
            this.keyboard.Visibility = Visibility.Visible;
        }
        private void txtName_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (this.keyboard.Visibility != Visibility.Visible)
            {
                this.keyboardbg.Source = Application.Current.Resources["KeyBoardDownIcon"] as ImageSource;
                this.keyboard.Visibility = Visibility.Visible;
            }
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {           
            AutoControl.Apply(this.grid);
            Setting_SmallTicketSettingViewModel vm = this.DataContext as Setting_SmallTicketSettingViewModel;
            if (vm != null)
            {
                this.vm = vm;
                this.vm.LoadCmd.Execute();
            }
        }
    }
}
