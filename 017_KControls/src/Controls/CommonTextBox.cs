using System.Windows;
using System.Windows.Controls;

namespace K.Controls.Controls
{
    /// <summary>
    /// 通用文本框：错误状态，清除按钮（ClearText）和更多按钮（More）
    /// </summary>
    public class CommonTextBox : TextBox
    {
        static CommonTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CommonTextBox), new FrameworkPropertyMetadata(typeof(CommonTextBox)));
        }

        /// <summary>
        /// 是否错误状态
        /// </summary>
        public bool IsError
        {
            get => (bool)GetValue(IsErrorProperty);
            set => SetValue(IsErrorProperty, value);
        }

        public static readonly DependencyProperty IsErrorProperty =
            DependencyProperty.Register(nameof(IsError), typeof(bool), typeof(CommonTextBox), new PropertyMetadata(false));

        /// <summary>
        /// 是否显示清除按钮（订阅了 ClearText 时显示）
        /// </summary>
        public bool ShowClear
        {
            get => (bool)GetValue(ShowClearProperty);
            set => SetValue(ShowClearProperty, value);
        }

        public static readonly DependencyProperty ShowClearProperty =
            DependencyProperty.Register(nameof(ShowClear), typeof(bool), typeof(CommonTextBox), new PropertyMetadata(false));

        /// <summary>
        /// 是否显示更多按钮（订阅了 More 时显示）
        /// </summary>
        public bool ShowMore
        {
            get => (bool)GetValue(ShowMoreProperty);
            set => SetValue(ShowMoreProperty, value);
        }

        public static readonly DependencyProperty ShowMoreProperty =
            DependencyProperty.Register(nameof(ShowMore), typeof(bool), typeof(CommonTextBox), new PropertyMetadata(false));

        public static readonly RoutedEvent ClearTextEvent =
            EventManager.RegisterRoutedEvent(nameof(ClearText), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CommonTextBox));

        /// <summary>
        /// 点击清除按钮（先清空文本）
        /// </summary>
        public event RoutedEventHandler ClearText
        {
            add { AddHandler(ClearTextEvent, value); ShowClear = true; }
            remove { RemoveHandler(ClearTextEvent, value); }
        }

        public static readonly RoutedEvent MoreEvent =
            EventManager.RegisterRoutedEvent(nameof(More), RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CommonTextBox));

        /// <summary>
        /// 点击更多按钮
        /// </summary>
        public event RoutedEventHandler More
        {
            add { AddHandler(MoreEvent, value); ShowMore = true; }
            remove { RemoveHandler(MoreEvent, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            if (GetTemplateChild("PART_Clear") is Button clear)
            {
                clear.Click += (s, e) =>
                {
                    Clear();
                    Focus();
                    RaiseEvent(new RoutedEventArgs(ClearTextEvent, this));
                };
            }
            if (GetTemplateChild("PART_More") is Button more)
            {
                more.Click += (s, e) => RaiseEvent(new RoutedEventArgs(MoreEvent, this));
            }
        }
    }
}
