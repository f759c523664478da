/*
 * Pads or trims one column of receipt text so columns line up, measuring with CommHelper.StrLen
 * and cutting with CommHelper.CutString. A line is built by joining several calls, with isNewLine
 * set on its last column.
 */
using K.Core.Tools;
using System;

namespace K.CashierModule.Helpers.PrintTool
{
    /// <summary>
    /// 小票文字排版：按显示宽度（汉字占两格）对齐、截取、换行
    /// </summary>
    public static class PrintHelper
    {
        /// <summary>
        /// 把文字排进 width 格宽的一栏
        /// </summary>
        /// <param name="str">文字，null 当作空串</param>
        /// <param name="align">left、right、center，其它按 left</param>
        /// <param name="width">栏宽（字符格数）</param>
        /// <param name="isNewLine">是否在末尾换行（一行的最后一栏）</param>
        /// <param name="spaceNum">模板字点宽，8 为标准字；按字符格排版时不用</param>
        /// <param name="isCut">超宽时是否截到栏宽；否则超宽文字原样保留</param>
        public static string FormatStr(string str, string align, int width, bool isNewLine, int spaceNum = 8, bool isCut = false)
        {
            str = str ?? string.Empty;
            if (width < 0)
            {
                width = 0;
            }
            // Text is cut only when isCut is set. Otherwise over-wide text passes through
            // unchanged, space comes out 0 and the column grows.
            if (isCut && CommHelper.StrLen(str) > width)
            {
                str = CommHelper.CutString(str, false, width);
            }
            int space = Math.Max(0, width - CommHelper.StrLen(str));
            string result;
            switch (align)
            {
                case "right":
                    result = new string(' ', space) + str;
                    break;
                case "center":
                    // An odd leftover goes to the right. For example, width 9 with text of length
                    // 4 gives space 5, so 2 spaces go before the text and 3 after.
                    result = new string(' ', space / 2) + str + new string(' ', space - space / 2);
                    break;
                default:
                    result = str + new string(' ', space);
                    break;
            }
            if (isNewLine)
            {
                // Trailing spaces are dropped before the line break, so a left-aligned last column
                // adds no padding. Spaces that end the text itself are dropped as well.
                result = result.TrimEnd(' ') + Environment.NewLine;
            }
            return result;
        }
    }
}
