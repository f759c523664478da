using System;

namespace K.Core.Common
{
    /// <summary>
    /// 操作系统信息
    /// </summary>
    public class WindowsHelper
    {
        /// <summary>
        /// 是否 Windows XP（NT 5.x）
        /// </summary>
        public static bool IsWindowsXP()
        {
            var os = Environment.OSVersion;
            return os.Platform == PlatformID.Win32NT && os.Version.Major == 5;
        }
    }
}
