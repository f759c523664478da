/*
 * Declares the kernel32 profile functions that IniHelper uses to read and write ini files;
 * CharSet.Unicode binds them to the wide-character entry points.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace K.Core.IniConfig
{
    /// <summary>
    /// Windows 读写 ini 文件的接口（kernel32）
    /// </summary>
    public static class WinHandleIni
    {
        /// <summary>
        /// Copies at most size characters into retVal and uses def when the key is absent.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        public static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        public static extern long WritePrivateProfileString(string section, string key, string val, string filePath);
    }
}
