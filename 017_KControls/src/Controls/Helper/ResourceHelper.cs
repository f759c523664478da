/*
 * Maps a configured ERP number to the path of an icon image resource. It also switches the UI
 * language for the calling thread and the Lang resources.
 */
using K.Controls.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace K.Controls.Controls.Helper
{
    /// <summary>
    /// 资源（图标、语言）
    /// </summary>
    public class ResourceHelper
    {
        private static ResourceHelper instance;

        /// <summary>
        /// The instance is created on first access.
        /// </summary>
        public static ResourceHelper Instance => instance ?? (instance = new ResourceHelper());

        /// <summary>
        /// 各ERP的图标
        /// </summary>
        private static readonly Dictionary<string, string> erpIcons = new Dictionary<string, string>
        {
            { "kmadv", "yushang" },
            { "yuding", "yuding" },
            { "ZY", "zy" },
            { "zhihaijing", "erpicon4" },
        };

        /// <summary>
        /// 按用途（title、login、about、secondary）取图标路径，随ERP（默认取配置 ErpNo）变化
        /// </summary>
        /// <param name="type">用途</param>
        /// <param name="erpNo">ERP编号</param>
        /// <returns></returns>
        public static string GetImageIconByType(string type, string erpNo = null)
        {
            // Only null triggers the configuration lookup; an explicit empty string goes straight
            // to the fallback.
            if (erpNo == null)
            {
                erpNo = ConfigHelper.ReadValue("ErpNo");
            }
            // Keys match case-sensitively, and unknown or empty numbers fall back to logo. For
            // example, erpNo X1 gives /K.Controls;component/Images/Black/logo.png.
            if (!erpIcons.TryGetValue(erpNo ?? string.Empty, out string name))
            {
                name = "logo";
            }
            return $"/K.Controls;component/Images/Black/{name}.png";
        }

        /// <summary>
        /// 切换语言
        /// </summary>
        /// <param name="name">语言名，如 zh、en</param>
        public void SetLang(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            try
            {
                // An unknown culture name throws, and the exception is swallowed, leaving the
                // language unchanged. Only the calling thread's UI culture changes, and resources
                // read through Lang afterwards use the new culture.
                var culture = new CultureInfo(name);
                Thread.CurrentThread.CurrentUICulture = culture;
                Lang.Culture = culture;
            }
            catch (Exception)
            {
            }
        }
    }
}
