/*
 * Reads display text from enum members and parses names back into enum values. The pay-icon
 * methods store two file names in one description string, separated by '|': the normal icon first
 * and the grey one second. When the grey one is missing, it is derived from the first by inserting
 * _gray before the extension.
 */
using K.Core.Attributes;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace K.Core.Tools
{
    /// <summary>
    /// 枚举的描述与转换
    /// </summary>
    public static class EnumHelper
    {
        /// <summary>
        /// 取枚举值上的描述（EnumDescription 或 Description），没有时返回枚举名
        /// </summary>
        public static string GetEnumDescription<T>(T value) where T : Enum
        {
            var name = value.ToString();
            // GetField returns null for a value that names no single member, such as a combined
            // flags value ("A, B") or an undefined number ("7"). That text is then returned as it
            // is.
            var field = typeof(T).GetField(name);
            if (field == null)
            {
                return name;
            }
            // EnumDescription takes priority over Description when a member has both.
            var enumDesc = field.GetCustomAttribute<EnumDescriptionAttribute>();
            if (enumDesc != null)
            {
                return enumDesc.Description;
            }
            var desc = field.GetCustomAttribute<DescriptionAttribute>();
            return desc != null ? desc.Description : name;
        }

        /// <summary>
        /// 按名称（不区分大小写）转为枚举值，名称为空或不存在时返回默认值
        /// </summary>
        public static T ToEnum<T>(this string name) where T : struct, Enum
        {
            // IsDefined rejects the numeric strings and combinations that TryParse would accept.
            // So "99" gives the default value even though it parses.
            if (!string.IsNullOrEmpty(name) && Enum.TryParse(name.Trim(), true, out T value) && Enum.IsDefined(typeof(T), value))
            {
                return value;
            }
            // default(T) is the member whose value is 0, or plain 0 when no member has that value.
            return default(T);
        }

        /// <summary>
        /// 支付方式图标：描述里“|”前的部分
        /// </summary>
        public static string GetPayIconByEnumDescription<T>(T value) where T : Enum
        {
            // With no '|', the whole description or member name is the icon.
            return GetEnumDescription(value).Split('|')[0];
        }

        /// <summary>
        /// 支付方式置灰图标：描述里“|”后的部分，没有时在图标文件名后加 _gray
        /// </summary>
        public static string GetGrayPayIconByEnumDescription<T>(T value) where T : Enum
        {
            var parts = GetEnumDescription(value).Split('|');
            if (parts.Length > 1)
            {
                return parts[1];
            }
            var icon = parts[0];
            var ext = Path.GetExtension(icon);
            // Example: "wx.png" becomes "wx_gray.png", and "wx" becomes "wx_gray".
            return string.IsNullOrEmpty(ext) ? icon + "_gray" : icon.Substring(0, icon.Length - ext.Length) + "_gray" + ext;
        }
    }
}
