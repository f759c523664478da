/*
 * Measures how wide a string renders in the system message font at a given size, at one pixel per
 * DIP.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;

namespace K.Controls.Controls.Helper
{
    /// <summary>
    /// 文字显示的度量
    /// </summary>
    public static class TextBoxHelper
    {
        /// <summary>
        /// 文字按给定字号（默认字体）显示时的宽度
        /// </summary>
        public static double GetTextDisplayWidth(string text, double fontSize)
        {
            if (string.IsNullOrEmpty(text))
            {
                return 0;
            }
            var formatted = new FormattedText(text, CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                new Typeface(SystemFonts.MessageFontFamily, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal),
                fontSize, Brushes.Black, 1.0);
            // Trailing spaces count, so "ab " measures wider than "ab". The result reflects the
            // message font, not a text box's own font.
            return formatted.WidthIncludingTrailingWhitespace;
        }
    }
}
