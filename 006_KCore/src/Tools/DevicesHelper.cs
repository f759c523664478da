/*
 * Reports the free space, in whole megabytes, on the drive that holds a path, and returns 0 for
 * any failure.
 */
using System;
using System.IO;

namespace K.Core.Tools
{
    /// <summary>
    /// 本机设备信息
    /// </summary>
    public static class DevicesHelper
    {
        /// <summary>
        /// 路径所在磁盘的剩余空间（MB），路径为空时取程序所在磁盘，取不到返回 0
        /// </summary>
        public static long GetHardDiskFreeSpace(string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path))
                {
                    path = AppDomain.CurrentDomain.BaseDirectory;
                }
                // A relative path is first resolved against the current directory, then cut down
                // to its root, such as "C:\".
                var root = Path.GetPathRoot(Path.GetFullPath(path));
                var drive = new DriveInfo(root);
                // Both divisions are integer divisions. Example: 1,572,864,000 bytes / 1024 / 1024
                // gives 1500.
                return drive.AvailableFreeSpace / 1024 / 1024;
            }
            catch (Exception)
            {
                return 0;
            }
        }
    }
}
