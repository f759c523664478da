/*
 * Appends timestamped log lines for the updater to one file per day under Log\Updater, inside the
 * program directory.
 */
using System;
using System.IO;

namespace K.Updater.Helper
{
    /// <summary>
    /// 公共方法
    /// </summary>
    public static class Share
    {
        private static readonly object LogLock = new object();

        /// <summary>
        /// 日志目录：程序目录下 Log\Updater
        /// </summary>
        public static string LogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", "Updater");

        /// <summary>
        /// 写日志，按天一个文件；写不进去时不影响升级
        /// </summary>
        /// <param name="tag">来源</param>
        /// <param name="msg">内容</param>
        public static void WriteLog(string tag, string msg)
        {
            // The lock keeps lines written by concurrent callers from interleaving in the same
            // file.
            lock (LogLock)
            {
                try
                {
                    // CreateDirectory does nothing when the folder already exists, so it can run
                    // on every write.
                    Directory.CreateDirectory(LogPath);
                    var file = Path.Combine(LogPath, DateTime.Now.ToString("yyyyMMdd") + ".log");
                    File.AppendAllText(file, $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{tag}] {msg}{Environment.NewLine}");
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
