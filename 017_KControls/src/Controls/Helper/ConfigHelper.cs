/*
 * Reads and writes appSettings in the running program's configuration file, and runs every member
 * through one lock. ReadValue and WriteValue reopen the file on each call, so a value written by
 * WriteValue is seen by the next ReadValue. CopyConfigFile copies any file under the same lock and
 * creates the target folder first.
 */
using System;
using System.Configuration;
using System.IO;

namespace K.Controls.Controls.Helper
{
    /// <summary>
    /// 程序配置（exe.config 的 appSettings）读写，程序唯一的配置存储
    /// </summary>
    public static class ConfigHelper
    {
        /// <summary>
        /// ReadValue, WriteValue and CopyConfigFile share this lock, so within this process a copy
        /// never runs while a write is saving the file.
        /// </summary>
        private static readonly object locker = new object();

        /// <summary>
        /// 程序配置文件路径（运行程序的 exe.config）
        /// </summary>
        public static string exeConfigFilePath = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;

        /// <summary>
        /// 配置文件备份路径（程序目录下 Backup 目录）
        /// </summary>
        public static string backupFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Backup", Path.GetFileName(exeConfigFilePath ?? "app.config"));

        /// <summary>
        /// 打开配置文件
        /// </summary>
        private static Configuration Open()
        {
            // The map points straight at exeConfigFilePath, so assigning that public field
            // redirects all later reads and writes.
            var map = new ExeConfigurationFileMap { ExeConfigFilename = exeConfigFilePath };
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }

        /// <summary>
        /// 读取配置，没有时返回空串
        /// </summary>
        /// <param name="key">键</param>
        /// <returns></returns>
        public static string ReadValue(string key)
        {
            lock (locker)
            {
                try
                {
                    // A missing key and any error while opening the file both give an empty
                    // string, so callers cannot tell an absent key from an empty value.
                    return Open().AppSettings.Settings[key]?.Value ?? string.Empty;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// 写入配置，没有该键时新增
        /// </summary>
        /// <param name="key">键</param>
        /// <param name="value">值</param>
        public static void WriteValue(string key, string value)
        {
            lock (locker)
            {
                // Unlike ReadValue, this method lets errors from opening or saving the file reach
                // the caller.
                var config = Open();
                var settings = config.AppSettings.Settings;
                if (settings[key] == null)
                {
                    settings.Add(key, value);
                }
                else
                {
                    settings[key].Value = value;
                }
                // Modified saves only the changed settings. RefreshSection drops the cached
                // appSettings, so ConfigurationManager.AppSettings returns the new value.
                config.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
            }
        }

        /// <summary>
        /// 拷贝配置文件（备份）
        /// </summary>
        /// <param name="sourceFile">源文件</param>
        /// <param name="destFile">目标文件</param>
        /// <returns>是否成功</returns>
        public static bool CopyConfigFile(string sourceFile, string destFile)
        {
            lock (locker)
            {
                try
                {
                    // A missing source returns false without creating anything. The copy
                    // overwrites an existing target, and any IO error also yields false.
                    if (!File.Exists(sourceFile))
                    {
                        return false;
                    }
                    var dir = Path.GetDirectoryName(destFile);
                    // A bare file name has an empty directory part, so no folder is created and
                    // the copy goes to the current directory.
                    if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }
                    File.Copy(sourceFile, destFile, true);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }
    }
}
