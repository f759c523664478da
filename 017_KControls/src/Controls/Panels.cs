using System;
using System.Windows;
using System.Windows.Controls;

namespace K.Controls.Controls
{
    /// <summary>
    /// 简单面板：子元素叠放，大小取最大的子元素
    /// </summary>
    public class SimplePanel : Panel
    {
        protected override Size MeasureOverride(Size constraint)
        {
            var size = new Size();
            foreach (UIElement child in InternalChildren)
            {
                if (child == null)
                {
                    continue;
                }
                child.Measure(constraint);
                size.Width = Math.Max(size.Width, child.DesiredSize.Width);
                size.Height = Math.Max(size.Height, child.DesiredSize.Height);
            }
            return size;
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            foreach (UIElement child in InternalChildren)
            {
                child?.Arrange(new Rect(arrangeSize));
            }
            return arrangeSize;
        }
    }

    /// <summary>
    /// 简单堆叠面板
    /// </summary>
    public class SimpleStackPanel : StackPanel
    {
    }

    /// <summary>
    /// 等间距面板：子元素之间留 Spacing 间距
    /// </summary>
    public class UniformSpacingPanel : StackPanel
    {
        /// <summary>
        /// 间距
        /// </summary>
        public double Spacing
        {
            get => (double)GetValue(SpacingProperty);
            set => SetValue(SpacingProperty, value);
        }

        public static readonly DependencyProperty SpacingProperty =
            DependencyProperty.Register(nameof(Spacing), typeof(double), typeof(UniformSpacingPanel), new FrameworkPropertyMetadata(0d, FrameworkPropertyMetadataOptions.AffectsMeasure));

        protected override Size MeasureOverride(Size constraint)
        {
            var horizontal = Orientation == Orientation.Horizontal;
            double main = 0, cross = 0;
            int count = 0;
            foreach (UIElement child in InternalChildren)
            {
                if (child == null || child.Visibility == Visibility.Collapsed)
                {
                    continue;
                }
                child.Measure(horizontal ? new Size(double.PositiveInfinity, constraint.Height) : new Size(constraint.Width, double.PositiveInfinity));
                main += horizontal ? child.DesiredSize.Width : child.DesiredSize.Height;
                cross = Math.Max(cross, horizontal ? child.DesiredSize.Height : child.DesiredSize.Width);
                count++;
            }
            if (count > 1)
            {
                main += Spacing * (count - 1);
            }
            return horizontal ? new Size(main, cross) : new Size(cross, main);
        }

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            var horizontal = Orientation == Orientation.Horizontal;
            double offset = 0;
            foreach (UIElement child in InternalChildren)
            {
                if (child == null || child.Visibility == Visibility.Collapsed)
                {
                    continue;
                }
                if (horizontal)
                {
                    child.Arrange(new Rect(offset, 0, child.DesiredSize.Width, arrangeSize.Height));
                    offset += child.DesiredSize.Width + Spacing;
                }
                else
                {
                    child.Arrange(new Rect(0, offset, arrangeSize.Width, child.DesiredSize.Height));
                    offset += child.DesiredSize.Height + Spacing;
                }
            }
            return arrangeSize;
        }
    }

    /// <summary>
    /// 角标：内容右上角显示 Value
    /// </summary>
    public class Badge : ContentControl
    {
        /// <summary>
        /// 角标内容
        /// </summary>
        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(object), typeof(Badge), new PropertyMetadata(null));
    }

    /// <summary>
    /// 简单文字
    /// </summary>
    public class SimpleText : TextBlock
    {
    }

    /// <summary>
    /// 扩展文字
    /// </summary>
    public class TextBlockEx : TextBlock
    {
    }

    /// <summary>
    /// 超长省略的文字，IsTextTrimmed 表示是否被截断
    /// </summary>
    public class TrimmingTextBlock : TextBlock
    {
        public TrimmingTextBlock()
        {
            TextTrimming = TextTrimming.CharacterEllipsis;
        }

        /// <summary>
        /// 文字是否被截断
        /// </summary>
        public bool IsTextTrimmed
        {
            get
            {
                var typeface = new System.Windows.Media.Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
                var formatted = new System.Windows.Media.FormattedText(Text ?? string.Empty, System.Globalization.CultureInfo.CurrentUICulture,
                    FlowDirection, typeface, FontSize, Foreground, 1.0);
                formatted.MaxTextWidth = Math.Max(1, ActualWidth);
                if (TextWrapping == TextWrapping.NoWrap)
                {
                    return formatted.WidthIncludingTrailingWhitespace > ActualWidth;
                }
                return formatted.Height > ActualHeight;
            }
        }
    }
}
