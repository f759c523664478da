/*
 * A small window placed 50 from the top and 200 left of the primary screen's right edge. It shows
 * TakeProcessedCount, TakePickupCount and IsAutoPrint copied from GlobalClass. Double-clicking the
 * image hides it and runs the constructor's action. A short click toggles a border panel in
 * takeout mode, and alternate presses drag the window. The toggle button publishes
 * TakeBallStatusEvent and writes IsPrintTogleBtn to config.
 */
using J.Core.Events;
using J.Core.Ioc;
using K.Core.Common;
using K.Core.Events;
using K.Core.IniConfig;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace K.WindowShell.Views
{
    /// <summary>
    /// TaskerView.xaml 的交互逻辑
    /// </summary>
    public partial class TaskerView : Window
    {
        int i=0;
        Action _action;
        K.WindowShell.ViewModels.TaskerViewModel vm;
        bool _IsTakeoutMode;
        IEventAggregator eventAggregator;
        public TaskerView(Action action, J.Core.Ioc.IContainerExtension containerExtension)
        {
            InitializeComponent();
            this.Top = 50;
            this.Left = SystemParameters.PrimaryScreenWidth - 200;
            eventAggregator = containerExtension.Resolve<IEventAggregator>();
            // The view model (TaskerViewModel) is created by the container, by the naming rule.
            J.Wpf.Ioc.ViewModelLocator.AutoWireViewModel(this, containerExtension);
            this.Loaded += (r, s) =>
            {
                if (DataContext is K.WindowShell.ViewModels.TaskerViewModel v)
                {
                    vm = v;
                    v.ProcessedNum = GlobalClass.TakeProcessedCount;
                    v.PickupNum = GlobalClass.TakePickupCount;
                    v.IsPrinting = GlobalClass.IsAutoPrint;
                }
                _action = action;
            };

        }
        DateTime ClickTime;
        bool _isbtnDown = false;
        /// <summary>
        /// _isbtnDown alternates on single presses. A press while it is false records ClickTime;
        /// the next such press clears it and starts DragMove while the button is still down. A
        /// double-click (ClickCount 2) skips both steps.
        /// </summary>
        private void Image_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                Hide();
                _action.Invoke();
            }
            else if (!_isbtnDown)
            {
                _isbtnDown = true;
                ClickTime = DateTime.Now;
            }
            else
            {
                _isbtnDown = false;
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    this.DragMove();
                }
            }
        }

        private void Img_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var t = ClickTime;
            var dif2 = DateTime.Now - ClickTime;
            // 2,000,000 ticks is 0.2 s. For example, a release 150 ms after ClickTime is 1,500,000
            // ticks and toggles the border, but only in takeout mode.
            if (dif2.Ticks < 2000000 && _IsTakeoutMode)
            {
                border.Visibility = border.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
            }

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            border.Visibility = Visibility.Collapsed;
        }

        private void BtnTakeoutStatus_Click(object sender, RoutedEventArgs e)
        {
            var btn = sender as Button;
            App.Current.MainWindow.WindowState = WindowState.Maximized;
            // The main window is maximized first, then ClickCommand runs with the button's Tag
            // string as its parameter.
            vm?.ClickCommand.Execute(btn.Tag.ToString());
        }

        /// <summary>
        /// Re-reads takeout mode on every visibility change and collapses the border when that mode
        /// is off. The counts and print flag are refreshed whenever the window becomes visible.
        /// </summary>
        private void Self_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _IsTakeoutMode = GlobalClass.TakeoutBallShow;
            if (!_IsTakeoutMode)
            {
                border.Visibility = Visibility.Collapsed;
            }
            if (vm != null && Visibility == Visibility.Visible)
            {
                vm.ProcessedNum = GlobalClass.TakeProcessedCount;
                vm.PickupNum = GlobalClass.TakePickupCount;
                vm.IsPrinting = GlobalClass.IsAutoPrint;
            }

        }

        /// <summary>
        /// Both branches publish the current GlobalClass.TakeoutBallShow as "1" or "0". Only the
        /// value written to IsPrintTogleBtn follows the toggle's checked state.
        /// </summary>
        private void toglebtn_Click(object sender, RoutedEventArgs e)
        {
            if (toggleBtn.IsChecked == true)
            {
                var istrue = "1";
                eventAggregator?.GetEvent<TakeBallStatusEvent>().Publish(GlobalClass.TakeoutBallShow ? "1" : "0");
                K.Controls.Controls.Helper.ConfigHelper.WriteValue("IsPrintTogleBtn", istrue);
            }
            else
            {
                var istrue = "0";
                eventAggregator?.GetEvent<TakeBallStatusEvent>().Publish(GlobalClass.TakeoutBallShow ? "1" : "0");
                K.Controls.Controls.Helper.ConfigHelper.WriteValue("IsPrintTogleBtn", istrue);
            }
        }
    }
}
