/*
 * Adds an IsNullOrEmpty string extension that, despite its name, also treats whitespace-only
 * strings as empty.
 */
namespace K.Core.Extensions
{
    public static class StringExtension
    {
        /// <summary>
        /// 增加string拓展方法判断是否为空
        /// </summary>
        /// <param name="str">字符串</param>
        /// <returns></returns>
        public static bool IsNullOrEmpty(this string str)
        {
            return string.IsNullOrWhiteSpace(str);
        }
    }
}
