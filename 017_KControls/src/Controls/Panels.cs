/*
 * SimplePanel places every child in the same rectangle and sizes itself to the largest child. The
 * other panels and text blocks are thin subclasses. TrimmingTextBlock turns on ellipsis and
 * measures its own text to report whether that text is cut off.
 */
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
                // Each child is measured against the full constraint; for example, children of
                // 100x20 and 60x40 give a size of 100x40.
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
                // Every child gets the full arranged rectangle, so children overlap.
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
    /// 等间距面板
    /// </summary>
    public class UniformSpacingPanel : StackPanel
    {
    }

    /// <summary>
    /// 角标容器
    /// </summary>
    public class Badge : ContentControl
    {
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
                // Lays out the text again with the same font settings to compare its natural size
                // with the space it was given.
                var typeface = new System.Windows.Media.Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
                var formatted = new System.Windows.Media.FormattedText(Text ?? string.Empty, System.Globalization.CultureInfo.CurrentUICulture,
                    FlowDirection, typeface, FontSize, Foreground, 1.0);
                // MaxTextWidth must be positive, so before layout, when the width is 0, it uses 1.
                formatted.MaxTextWidth = Math.Max(1, ActualWidth);
                if (TextWrapping == TextWrapping.NoWrap)
                {
                    // Without wrapping, the text is cut off when its width exceeds the actual
                    // width; with wrapping, when its wrapped height exceeds the actual height.
                    // Before layout, any non-empty text counts as cut off.
                    return formatted.WidthIncludingTrailingWhitespace > ActualWidth;
                }
                return formatted.Height > ActualHeight;
            }
        }
    }
}
