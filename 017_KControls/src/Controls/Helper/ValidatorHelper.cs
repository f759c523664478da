/*
 * Accepts one to eight digits, optionally followed by a dot and up to two digits; "12." passes,
 * while "123456789", ".5" and "" fail.
 */
using System.Text.RegularExpressions;

namespace K.Controls.Controls.Helper
{
    /// <summary>
    /// 输入校验
    /// </summary>
    public static class ValidatorHelper
    {
        /// <summary>
        /// 金额输入：小于一亿（整数最多 8 位），最多两位小数；输入过程中的 "12." 也算有效
        /// </summary>
        public static bool ValidateDecimal_100Million(string text)
        {
            return !string.IsNullOrEmpty(text) && Regex.IsMatch(text, @"^\d{1,8}(\.\d{0,2})?$");
        }
    }
}
