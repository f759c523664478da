/*
 * Keeps the terminal's theme and device settings in two stores: the program configuration, reached
 * through ConfigHelper, and a shareSetting.json file beside the executable that holds shared
 * settings. Theme names map to backend codes through the Themes table. Device settings move
 * between the configuration and SettingDataModel by reflection over its writable string
 * properties, each read or written under a key equal to the property name. InitSetting copies the
 * shared file's windows_setting block into the configuration, holding back whole groups whose
 * serial port is absent on this machine.
 */
using K.Controls.Controls.Helper;
using K.Core.Common;
using K.Core.Tools;
using K.Model.Requests;
using K.Model.Responses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace K.CashierModule.Helpers
{
    /// <summary>
    /// 主题与终端设置：本机设备设置存于程序配置（ConfigHelper），扫码得到的共享设置存于 shareSetting.json
    /// </summary>
    public static class SettingHelper
    {
        /// <summary>
        /// 共享设置文件（与初始化界面扫码保存的是同一个文件）
        /// </summary>
        private static readonly string ShareFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "shareSetting.json");

        /// <summary>
        /// 主题名与后台主题编号（theme_type），顺序同设置界面的主题
        /// </summary>
        public static Dictionary<string, string> Themes { get; } = new Dictionary<string, string>()
        {
            { "BlackTheme", "0" },
            { "WhiteTheme", "1" },
            { "NewBlackTheme", "2" },
            { "NewWhiteTheme", "3" },
            { "FreshBlackTheme", "4" },
            { "FreshWhiteTheme", "5" },
        };

        /// <summary>
        /// 当前主题的编号，主题未知时为空串
        /// </summary>
        public static string ThemeType
        {
            get
            {
                // A null current theme is looked up as "", so an unset or unknown theme yields ""
                // instead of throwing. For example, "WhiteTheme" yields "1".
                return Themes.TryGetValue(GlobalClass.CurrentTheme ?? "", out string type) ? type : "";
            }
        }

        /// <summary>
        /// 按主题编号切换主题：保存到配置并回调换肤，返回主题名；编号未知时不切换，返回当前主题
        /// </summary>
        public static string InitTheme(Action<string> changeTheme, string themeType)
        {
            // This is a reverse lookup by value. With no match, FirstOrDefault returns a default
            // pair whose Key is null, and the next check catches that. For example, "3" picks
            // "NewWhiteTheme", while "9" changes nothing.
            var theme = Themes.FirstOrDefault(o => o.Value == themeType).Key;
            if (string.IsNullOrEmpty(theme))
            {
                return GlobalClass.CurrentTheme;
            }
            // The configuration is written and GlobalClass updated before the callback runs, so
            // the callback already sees the new theme in place.
            ConfigHelper.WriteValue("Theme", theme);
            GlobalClass.CurrentTheme = theme;
            changeTheme?.Invoke(theme);
            return theme;
        }

        #region 共享设置

        /// <summary>
        /// 是否有扫码得到的共享设置
        /// </summary>
        public static bool HasShareSetting()
        {
            return File.Exists(ShareFile);
        }

        /// <summary>
        /// 共享设置，没有或读取失败时为 null
        /// </summary>
        public static ShareSettingDataModel ShareSetting
        {
            get
            {
                try
                {
                    if (!HasShareSetting())
                    {
                        return null;
                    }
                    // The file is read with Encoding.Default to match WriteJsonFile, so the two
                    // encodings must change together.
                    return JsonConvert.DeserializeObject<ShareSettingDataModel>(File.ReadAllText(ShareFile, Encoding.Default));
                }
                catch (Exception)
                {
                    // A missing file and an unreadable or malformed one both give null, so callers
                    // cannot tell these cases apart.
                    return null;
                }
            }
        }

        /// <summary>
        /// 保存共享设置
        /// </summary>
        public static void WriteJsonFile(string json)
        {
            // Replaces the whole file; the text is not checked as JSON here.
            File.WriteAllText(ShareFile, json, Encoding.Default);
        }

        /// <summary>
        /// 解析共享设置里的前台通用设置，为空或格式不对时返回 null
        /// </summary>
        public static CommonShareSetting GetCommonSetting(string json)
        {
            try
            {
                return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<CommonShareSetting>(json);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 本机的前台通用设置
        /// </summary>
        public static CommonShareSetting GetCommonSetting()
        {
            // Only the theme code is filled in; every other field keeps its default.
            return new CommonShareSetting() { theme = ThemeType };
        }

        #endregion

        #region 设备设置

        /// <summary>
        /// 读取本机的设备设置（配置里与属性同名的键）
        /// </summary>
        public static SettingResult GetSetting()
        {
            var result = new SettingResult();
            try
            {
                var data = new SettingDataModel();
                foreach (var p in SettingProperties())
                {
                    // Whatever ConfigHelper.ReadValue returns for the key goes straight into the
                    // property.
                    p.SetValue(data, ConfigHelper.ReadValue(p.Name));
                }
                result.Data = data;
                // If any read or set throws, IsSucess stays false, Data stays null and Message
                // carries the exception text.
                result.IsSucess = true;
            }
            catch (Exception ex)
            {
                result.Message = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// 本机已设置的设备（各组首项有值的组名，以“、”分隔）
        /// </summary>
        public static string GetUsedSetting()
        {
            var data = GetSetting().Data;
            if (data == null)
            {
                return "";
            }
            // A property counts when it has a Description and a non-empty value. Distinct lists a
            // description shared by several properties only once.
            var used = SettingProperties()
                .Where(p => p.GetCustomAttribute<DescriptionAttribute>() != null && !string.IsNullOrEmpty(p.GetValue(data) as string))
                .Select(p => p.GetCustomAttribute<DescriptionAttribute>().Description)
                .Distinct();
            return string.Join("、", used);
        }

        /// <summary>
        /// 把共享设置里的设备设置写入本机配置。某组首项的串口在本机不存在时整组不写；返回未写入的设备说明，全部写入时为空串
        /// </summary>
        public static string InitSetting()
        {
            var share = ShareSetting;
            // A missing or unreadable shared file, or an empty windows_setting, returns "", the
            // same result as a full success.
            if (string.IsNullOrEmpty(share?.windows_setting))
            {
                return "";
            }
            SettingDataModel data;
            try
            {
                data = JsonConvert.DeserializeObject<SettingDataModel>(share.windows_setting);
            }
            catch (Exception)
            {
                // Malformed JSON returns this message before anything is written to the
                // configuration.
                return "共享设置格式错误，未应用";
            }
            if (data == null)
            {
                return "";
            }

            var comList = CommHelper.GetComList();
            var props = SettingProperties();
            // 首项为串口且本机没有该串口的组
            var skipGroups = props
                .Select(p => new { Prop = p, Check = p.GetCustomAttribute<CheckAttribute>() })
                .Where(o => o.Check != null && o.Check.Check && o.Check.CheckType == CheckType.Com)
                .Where(o =>
                {
                    // skipGroups collects the CheckAttribute Type of each checked,
                    // serial-port-typed property whose value starts with COM (in any case) but is
                    // not in the local port list. For example, with ports COM1 and COM3, a value
                    // of COM5 puts its group on the list. Values such as USB or an empty string
                    // are never tested.
                    var port = o.Prop.GetValue(data) as string;
                    return !string.IsNullOrEmpty(port) && port.StartsWith("COM", StringComparison.OrdinalIgnoreCase)
                        && !comList.Contains(port, StringComparer.OrdinalIgnoreCase);
                })
                .Select(o => o.Check.Type)
                .Distinct()
                .ToList();

            // Every property whose CheckAttribute Type is in skipGroups is skipped, not just the
            // port property itself, so each group is applied whole or not at all.
            foreach (var p in props)
            {
                var check = p.GetCustomAttribute<CheckAttribute>();
                if (check != null && skipGroups.Contains(check.Type))
                {
                    continue;
                }
                var value = p.GetValue(data) as string;
                // A null value leaves the existing configuration entry untouched, while an empty
                // string is written and replaces it.
                if (value != null)
                {
                    ConfigHelper.WriteValue(p.Name, value);
                }
            }

            if (skipGroups.Count == 0)
            {
                return "";
            }
            // The message is built from the Descriptions of properties in skipped groups; Distinct
            // folds together properties that share a description.
            var names = props
                .Where(p => skipGroups.Contains(p.GetCustomAttribute<CheckAttribute>()?.Type) && p.GetCustomAttribute<DescriptionAttribute>() != null)
                .Select(p => p.GetCustomAttribute<DescriptionAttribute>().Description)
                .Distinct();
            // The shared setting's id is placed in brackets at the front of the message.
            return $"【{share.id}】以下设备的串口在本机不存在，未应用：{string.Join("、", names)}";
        }

        private static List<PropertyInfo> SettingProperties()
        {
            // Only public properties of exactly type string that have a setter take part.
            // GetProperties does not guarantee any order, so the order of names in the joined
            // messages is not fixed.
            return typeof(SettingDataModel).GetProperties().Where(p => p.PropertyType == typeof(string) && p.CanWrite).ToList();
        }

        #endregion
    }
}
