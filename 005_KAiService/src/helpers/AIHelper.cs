/*
 * Removes a per-user Windows autostart entry, reads a program's file version, and compares version
 * strings to decide whether the server copy should be installed. Autostart values sit under the
 * current user's Run key, named KmAi followed by the AI type.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace K.AiService.helpers
{
    /// <summary>
    /// AI服务辅助方法（自启动、版本比较）
    /// </summary>
    public static class AIHelper
    {
        /// <summary>
        /// 当前用户开机启动项
        /// </summary>
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>
        /// 删除AI服务的自启动项
        /// </summary>
        /// <param name="type">AI类型</param>
        public static void DeleteStartup(string type)
        {
            try
            {
                // The key is opened writable so a value can be deleted. A missing key gives null,
                // which the ?. below skips, and passing false stops DeleteValue from throwing when
                // the value is absent.
                using (var key = Registry.CurrentUser.OpenSubKey(RunKey, true))
                {
                    key?.DeleteValue("KmAi" + type, false);
                }
            }
            catch (Exception e)
            {
                Log.WriteLog(nameof(AIHelper), nameof(DeleteStartup), e);
            }
        }

        /// <summary>
        /// 获取AI程序的文件版本，文件不存在时返回空
        /// </summary>
        /// <param name="exePath">程序路径</param>
        /// <returns></returns>
        public static string GetAIVersion(string exePath)
        {
            if (string.IsNullOrEmpty(exePath) || !File.Exists(exePath))
                return "";
            return FileVersionInfo.GetVersionInfo(exePath).FileVersion ?? "";
        }

        /// <summary>
        /// 服务端版本是否高于当前版本；当前版本为空或无法解析时视为需要安装
        /// </summary>
        /// <param name="serverVersion">服务端版本</param>
        /// <param name="currentVersion">当前版本</param>
        /// <returns></returns>
        public static bool IsVersionBiggerThan(string serverVersion, string currentVersion)
        {
            // Example: current "" returns true; server "2.1.0" against current "2.0.9" returns
            // true; server "abc" against a valid current version returns false.
            if (!Version.TryParse(currentVersion, out var current))
                return true;
            if (!Version.TryParse(serverVersion, out var server))
                return false;
            return server > current;
        }
    }
}
