/*
 * Reads and writes ini files in the program directory through WinHandleIni. Read and Write are the
 * base calls. The other methods fix the file and key names for upgrade.ini, with section default
 * and keys flag and state, and for password.ini, with keys id and password under a section chosen
 * by the caller. Every failure is swallowed: a read returns the default, and a write does nothing.
 */
using K.Core.IniConfig;
using System;
using System.IO;
using System.Text;

namespace K.Core.Tools
{
    /// <summary>
    /// 程序目录下 ini 文件的读写：设备计数、升级状态、升级前保存的登录信息
    /// </summary>
    public static class IniHelper
    {
        /// <summary>
        /// 升级状态文件：[default] flag=1 表示已启动升级程序，state 为升级程序写回的结果
        /// </summary>
        private const string UpgradeFile = "upgrade.ini";
        private const string PasswordFile = "password.ini";
        private const string DefaultSection = "default";

        /// <summary>
        /// Paths are based on the program directory, not the current working directory.
        /// </summary>
        private static string GetPath(string fileName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }

        /// <summary>
        /// 读 ini 的值，文件或键不存在时返回 def
        /// </summary>
        public static string Read(string section, string key, string def, string fileName)
        {
            try
            {
                var path = GetPath(fileName);
                // A missing file returns def without calling the API.
                if (!File.Exists(path))
                {
                    return def;
                }
                // Values longer than the 1024-character buffer come back cut short.
                StringBuilder temp = new StringBuilder(1024);
                WinHandleIni.GetPrivateProfileString(section, key, def, temp, 1024, path);
                return temp.ToString();
            }
            catch (Exception)
            {
                return def;
            }
        }

        /// <summary>
        /// 写 ini 的值，文件不存在时先建立
        /// </summary>
        public static void Write(string section, string key, string value, string fileName)
        {
            try
            {
                var path = GetPath(fileName);
                if (!File.Exists(path))
                {
                    // Create returns an open stream, and it must be closed before the API can
                    // write to the file.
                    File.Create(path).Close();
                }
                // The API result is not checked, so a failed write goes unnoticed.
                WinHandleIni.WritePrivateProfileString(section, key, value, path);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 写升级标志（1 升级中，0 正常）与状态说明
        /// </summary>
        public static void Write(string flag, string state)
        {
            // Flag and state are two separate writes, flag first.
            Write(DefaultSection, "flag", flag, UpgradeFile);
            Write(DefaultSection, "state", state, UpgradeFile);
        }

        /// <summary>
        /// 上次升级是否正常结束（标志不是 1）；state 为升级程序留下的说明
        /// </summary>
        public static bool ReadUpgradeState(out string state)
        {
            state = Read(DefaultSection, "state", "", UpgradeFile);
            // Only an exact "1" means the upgrade did not finish. A missing file or key reads as
            // "0" and gives true.
            return Read(DefaultSection, "flag", "0", UpgradeFile) != "1";
        }

        /// <summary>
        /// 读保存的登录信息
        /// </summary>
        public static string Read_Password(string section, string key, string def = "")
        {
            return Read(section, key, def, PasswordFile);
        }

        /// <summary>
        /// 保存登录账号和密码
        /// </summary>
        public static void Write_Password(string section, string id, string password)
        {
            // Both values are written as given, each as its own key in the chosen section.
            Write(section, "id", id, PasswordFile);
            Write(section, "password", password, PasswordFile);
        }
    }
}
