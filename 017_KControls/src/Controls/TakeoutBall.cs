using K.Controls.Tools;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace K.Controls.Controls
{
    /// <summary>
    /// 外卖悬浮球：待处理数、待自提数、自动打印开关；点击数量发出 ClickStatused（"0" 待处理，"1" 待自提）
    /// </summary>
    public class TakeoutBall : UserControl
    {
        private readonly Button processedButton;
        private readonly Button pickupButton;
        private readonly ToggleButton printButton;
        private readonly Border border;
        private readonly Border borderTwo;

        public TakeoutBall()
        {
            processedButton = new Button { Focusable = false, Margin = new Thickness(2) };
            processedButton.Click += (s, e) => OnClickStatused("0");
            pickupButton = new Button { Focusable = false, Margin = new Thickness(2) };
            pickupButton.Click += (s, e) => OnClickStatused("1");
            printButton = new ToggleButton { Focusable = false, Margin = new Thickness(2) };
            printButton.Checked += (s, e) => IsPrinting = true;
            printButton.Unchecked += (s, e) => IsPrinting = false;
            printButton.Click += (s, e) => PrintCommand?.Execute(new FunctionEventArgs<bool>(printButton.IsChecked == true));

            var panel = new StackPanel();
            panel.Children.Add(processedButton);
            panel.Children.Add(pickupButton);
            panel.Children.Add(printButton);
            border = new Border { Child = panel, Background = Brushes.White, CornerRadius = new CornerRadius(8), Padding = new Thickness(4) };
            borderTwo = new Border
            {
                Width = 60,
                Height = 60,
                CornerRadius = new CornerRadius(30),
                Background = Brushes.Orange,
                Visibility = Visibility.Collapsed,
                Child = new TextBlock { Text = "外卖", HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center }
            };
            borderTwo.MouseLeftButtonUp += (s, e) =>
            {
                BorderVis = Visibility.Visible;
                BorderVisTwo = Visibility.Collapsed;
            };
            var grid = new Grid();
            grid.Children.Add(border);
            grid.Children.Add(borderTwo);
            Content = grid;
            Refresh();
        }

        /// <summary>
        /// 点击数量
        /// </summary>
        public event EventHandler<FunctionEventArgs<string>> ClickStatused;

        private void OnClickStatused(string state)
        {
            ClickStatused?.Invoke(this, new FunctionEventArgs<string>(state));
        }

        /// <summary>
        /// 待处理数
        /// </summary>
        public string ProcessedNum
        {
            get => (string)GetValue(ProcessedNumProperty);
            set => SetValue(ProcessedNumProperty, value);
        }

        public static readonly DependencyProperty ProcessedNumProperty =
            DependencyProperty.Register(nameof(ProcessedNum), typeof(string), typeof(TakeoutBall), new PropertyMetadata("0", OnChanged));

        /// <summary>
        /// 待自提数
        /// </summary>
        public string PickupNum
        {
            get => (string)GetValue(PickupNumProperty);
            set => SetValue(PickupNumProperty, value);
        }

        public static readonly DependencyProperty PickupNumProperty =
            DependencyProperty.Register(nameof(PickupNum), typeof(string), typeof(TakeoutBall), new PropertyMetadata("0", OnChanged));

        /// <summary>
        /// 是否自动打印
        /// </summary>
        public bool IsPrinting
        {
            get => (bool)GetValue(IsPrintingProperty);
            set => SetValue(IsPrintingProperty, value);
        }

        public static readonly DependencyProperty IsPrintingProperty =
            DependencyProperty.Register(nameof(IsPrinting), typeof(bool), typeof(TakeoutBall), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnChanged));

        /// <summary>
        /// 打印开关文字
        /// </summary>
        public string SwitchStr
        {
            get => (string)GetValue(SwitchStrProperty);
            set => SetValue(SwitchStrProperty, value);
        }

        public static readonly DependencyProperty SwitchStrProperty =
            DependencyProperty.Register(nameof(SwitchStr), typeof(string), typeof(TakeoutBall), new PropertyMetadata(string.Empty, OnChanged));

        /// <summary>
        /// 点打印开关时执行的命令，参数为 FunctionEventArgs&lt;bool&gt;（开关是否打开）
        /// </summary>
        public System.Windows.Input.ICommand PrintCommand
        {
            get => (System.Windows.Input.ICommand)GetValue(PrintCommandProperty);
            set => SetValue(PrintCommandProperty, value);
        }

        public static readonly DependencyProperty PrintCommandProperty =
            DependencyProperty.Register(nameof(PrintCommand), typeof(System.Windows.Input.ICommand), typeof(TakeoutBall), new PropertyMetadata(null));

        /// <summary>
        /// 纵向位置（在 Canvas 中的 Top）
        /// </summary>
        public double BallY
        {
            get => (double)GetValue(BallYProperty);
            set => SetValue(BallYProperty, value);
        }

        public static readonly DependencyProperty BallYProperty =
            DependencyProperty.Register(nameof(BallY), typeof(double), typeof(TakeoutBall), new PropertyMetadata(0d, (d, e) => Canvas.SetTop((UIElement)d, (double)e.NewValue)));

        /// <summary>
        /// 展开的面板是否显示
        /// </summary>
        public Visibility BorderVis
        {
            get => (Visibility)GetValue(BorderVisProperty);
            set => SetValue(BorderVisProperty, value);
        }

        public static readonly DependencyProperty BorderVisProperty =
            DependencyProperty.Register(nameof(BorderVis), typeof(Visibility), typeof(TakeoutBall), new PropertyMetadata(Visibility.Visible, OnChanged));

        /// <summary>
        /// 收起的小球是否显示
        /// </summary>
        public Visibility BorderVisTwo
        {
            get => (Visibility)GetValue(BorderVisTwoProperty);
            set => SetValue(BorderVisTwoProperty, value);
        }

        public static readonly DependencyProperty BorderVisTwoProperty =
            DependencyProperty.Register(nameof(BorderVisTwo), typeof(Visibility), typeof(TakeoutBall), new PropertyMetadata(Visibility.Collapsed, OnChanged));

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TakeoutBall)d).Refresh();
        }

        private void Refresh()
        {
            if (processedButton == null)
            {
                return;
            }
            processedButton.Content = "待处理 " + ProcessedNum;
            pickupButton.Content = "待自提 " + PickupNum;
            printButton.Content = SwitchStr;
            printButton.IsChecked = IsPrinting;
            border.Visibility = BorderVis;
            borderTwo.Visibility = BorderVisTwo;
        }
    }
}
