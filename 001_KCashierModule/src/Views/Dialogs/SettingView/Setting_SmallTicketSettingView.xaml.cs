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

    public class Setting_SmallTicketSettingView : UserControl, IComponentConnector
    {
        internal Grid grid;
        internal SimplePanel controlGrid;
        internal BorderTextBox txtName;
        internal Image keyboardbg;
        internal SimplePanel ImgPanel;
        internal VirtualKeyboard keyboard;
        internal Button btnApply;
        private bool _contentLoaded;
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
            if (this.vm?.IsOpenVirtualKeyboard ?? false)
            {
                this.vm.IsShowEdit = true;
            }
            vm.IsBtnEdit = false;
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
        
        [GeneratedCode("PresentationBuildTasks", "9.0.0.0"), DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocator = new Uri("/TelsaTia.CashierModule;V2.0.5.0;component/views/dialogs/settingview/setting_smallticketsettingview.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [GeneratedCode("PresentationBuildTasks", "9.0.0.0"), DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    {
                        ((Setting_SmallTicketSettingView)target).Loaded += new RoutedEventHandler(this.UserControl_Loaded);
                        break;
                    }
                case 2:
                    {
                        this.grid = (Grid)target;
                        break;
                    }
                case 3:
                    {
                        this.controlGrid = (SimplePanel)target;
                        this.controlGrid.MouseLeftButtonUp += new MouseButtonEventHandler(this.SimplePanel_PreviewMouseLeftButtonUp);
                        break;
                    }
                case 4:
                    {

                        ((ButtonCommon)target).Click += new RoutedEventHandler(this.ButtonCommon_Click);
                        break;
                    }
                case 5:
                    {
                        this.txtName = (BorderTextBox)target;
                        this.txtName.PreviewMouseLeftButtonUp += txtName_PreviewMouseLeftButtonUp;
                        break;
                    }
                case 6:
                    {
                        ((SimplePanel)target).MouseLeftButtonUp += new MouseButtonEventHandler(this.keyboardbg_PreviewMouseLeftButtonUp);
                        break;
                    }
                case 7:
                    {
                        this.keyboardbg = (Image)target;
                        break;
                    }
                case 8:
                    {
                        this.ImgPanel = (SimplePanel)target;
                        break;
                    }
                case 9:
                    {
                        this.keyboard = (VirtualKeyboard)target;
                        break;
                    }
                case 10:
                    {
                        this.btnApply = (Button)target;
                        break;
                    }
                default:
                    {
                        this._contentLoaded = true;
                        break;
                    }
            }
        }
    }
}
