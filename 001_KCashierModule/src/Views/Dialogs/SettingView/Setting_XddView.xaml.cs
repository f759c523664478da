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

    public class Setting_XddView : UserControl, IComponentConnector
    {
        internal Setting_XddView Self;
        internal Grid grid;
        internal RowDefinition keyRow;
        internal TextBlock textblock;
        internal ScrollViewer scrolls;
        internal BorderTextBox textboxNo;
        internal Image keyboardbg1;
        internal BorderTextBox bdTbReturn;
        internal Image keyboardbg2;
        internal BorderTextBox bdTbXddPwd;
        internal Image keyboardbg3;
        internal System.Windows.Controls.Primitives.ToggleButton toggXddThired;
        internal BorderTextBox xddtxt;
        internal Image xddthirdkeyboardbg;
        internal SimplePanel keyboard;
        internal SimplePanel ImgPanel;
        internal ButtonEx btnsave;
        private bool _contentLoaded;
        private Setting_XddViewModel vm;

        public Setting_XddView()
        {
            this.InitializeComponent();
        }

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
            Uri resourceLocator = new Uri("/TelsaTia.CashierModule;V2.0.5.0;component/views/dialogs/settingview/setting_xddview.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [GeneratedCode("PresentationBuildTasks", "9.0.0.0"), DebuggerNonUserCode, EditorBrowsable(EditorBrowsableState.Never)]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    {
                        this.Self = (Setting_XddView)target;
                        this.Self.Loaded += new RoutedEventHandler(this.Self_Loaded);
                        break;
                    }
                case 2:
                    {
                        this.grid = (Grid)target;
                        break;
                    }
                case 3:
                    {
                        this.keyRow = (RowDefinition)target;
                        break;
                    }
                case 4:
                    {
                        this.textblock = (TextBlock)target;
                        break;
                    }
                case 5:
                    {
                        this.scrolls = (ScrollViewer)target;
                        break;
                    }
                case 6:
                    {
                        this.textboxNo = (BorderTextBox)target;
                        this.textboxNo.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(this.textboxNo_PreviewMouseLeftButtonUp);
                        break;
                    }
                case 7:
                    {
                        this.keyboardbg1 = (Image)target;
                        this.keyboardbg1.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(this.keyboardbg_PreviewMouseLeftButtonUp);
                        break;
                    }
                case 8:
                    {
                        this.bdTbReturn = (BorderTextBox)target;
                        this.bdTbReturn.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(this.textboxNo_PreviewMouseLeftButtonUp);
                        break;
                    }
                case 9:
                    {
                        this.keyboardbg2 = (Image)target;
                        this.keyboardbg2.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(this.keyboardbg_PreviewMouseLeftButtonUp);
                        break;
                    }
                case 10:
                    {
                        this.bdTbXddPwd = (BorderTextBox)target;
                        this.bdTbXddPwd.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(this.textboxNo_PreviewMouseLeftButtonUp);
                        break;
                    }
                case 11:
                    {
                        this.keyboardbg3 = (Image)target;
                        this.keyboardbg3.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(this.keyboardbg_PreviewMouseLeftButtonUp);
                        break;
                    }
                case 12:
                    {
                        this.toggXddThired = (System.Windows.Controls.Primitives.ToggleButton)target;
                        this.toggXddThired.Checked += toggXddThired_Checked;
                        this.toggXddThired.Unchecked += toggXddThired_Unchecked;
                        break;
                    }
                case 13:
                    {
                        this.xddtxt = (BorderTextBox)target;
                        this.xddtxt.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(this.xddtxt_PreviewMouseLeftButtonUp);
                        break;
                    }
                case 14:
                    {
                        this.xddthirdkeyboardbg = (Image)target;
                        this.xddthirdkeyboardbg.PreviewMouseLeftButtonUp += new MouseButtonEventHandler(this.keyboardbg_PreviewMouseLeftButtonUp);
                        break;
                    }
                case 15:
                    {
                        this.keyboard = (SimplePanel)target;
                        break;
                    }
                case 16:
                    {
                        this.ImgPanel = (SimplePanel)target;
                        break;
                    }
                case 17:
                    {
                        this.btnsave = (ButtonEx)target;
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
