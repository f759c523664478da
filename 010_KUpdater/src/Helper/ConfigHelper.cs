/*
 * Reads appSettings values from the main program's config file. The file is looked up in the
 * updater's own base directory, named after the default main program file plus .config.
 */
using K.Updater.Models;
using System;
using System.Configuration;
using System.IO;

namespace K.Updater.Helper
{
    /// <summary>
    /// 读取主程序的配置（与升级程序在同一目录）
    /// </summary>
    public static class ConfigHelper
    {
        /// <summary>
        /// 主程序配置文件路径
        /// </summary>
        public static string exeConfigFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, UpgradeParam.DefaultMainFileName + ".config");

        /// <summary>
        /// 读取 appSettings 中的值，没有时返回空串
        /// </summary>
        /// <param name="key">键</param>
        /// <returns></returns>
        public static string ReadValue(string key)
        {
            try
            {
                // A missing file, a missing key and any read error all give an empty string, so
                // callers cannot tell them apart.
                if (!File.Exists(exeConfigFilePath))
                {
                    return string.Empty;
                }
                var map = new ExeConfigurationFileMap { ExeConfigFilename = exeConfigFilePath };
                // Mapping the file lets the updater open another executable's config instead of
                // its own.
                var config = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
                return config.AppSettings.Settings[key]?.Value ?? string.Empty;
            }
            catch (Exception ex)
            {
                Share.WriteLog("ConfigHelper", "读取配置失败: " + key + ", " + ex.Message);
                return string.Empty;
            }
        }
    }
}
