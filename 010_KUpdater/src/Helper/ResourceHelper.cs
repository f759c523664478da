/*
 * Supplies the updater window's text in Chinese or English from two fixed tables. One shared
 * Instance holds the current table, SetLang switches it, and GetString looks keys up in it.
 */
using System;
using System.Collections.Generic;

namespace K.Updater.Helper
{
    /// <summary>
    /// 升级窗口的多语言文字
    /// </summary>
    public class ResourceHelper
    {
        /// <summary>
        /// The Version, Updating and Failed entries contain a {0} placeholder that callers fill
        /// with string.Format.
        /// </summary>
        private static readonly Dictionary<string, string> Chinese = new Dictionary<string, string>
        {
            { "Title", "系统升级" },
            { "Version", "当前版本：{0}" },
            { "Waiting", "正在等待主程序退出..." },
            { "Updating", "正在更新：{0}" },
            { "Finished", "升级完成，正在启动主程序..." },
            { "Failed", "升级失败：{0}" },
        };

        private static readonly Dictionary<string, string> English = new Dictionary<string, string>
        {
            { "Title", "System upgrade" },
            { "Version", "Current version: {0}" },
            { "Waiting", "Waiting for the program to close..." },
            { "Updating", "Updating: {0}" },
            { "Finished", "Upgrade finished, starting the program..." },
            { "Failed", "Upgrade failed: {0}" },
        };

        /// <summary>
        /// Chinese is used until SetLang is called.
        /// </summary>
        private Dictionary<string, string> current = Chinese;

        public static ResourceHelper Instance { get; } = new ResourceHelper();

        /// <summary>
        /// 设置语言：主程序配置 Langs 为空或中文时用中文，其余用英文
        /// </summary>
        /// <param name="lang">主程序配置中的语言</param>
        public void SetLang(string lang)
        {
            // For example, null, "Chinese", "zh-CN" or "ZH" select Chinese, while "English" or
            // "fr" select English.
            var isChinese = string.IsNullOrEmpty(lang)
                || lang.Equals("Chinese", StringComparison.OrdinalIgnoreCase)
                || lang.StartsWith("zh", StringComparison.OrdinalIgnoreCase);
            current = isChinese ? Chinese : English;
        }

        /// <summary>
        /// 取当前语言的文字
        /// </summary>
        public string GetString(string key)
        {
            // An unknown key comes back as the key itself, so a missing entry shows its name
            // instead of failing.
            return current.TryGetValue(key, out var value) ? value : key;
        }
    }
}
