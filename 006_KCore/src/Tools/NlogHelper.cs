/*
 * Tidies the Logs folder under the program directory. JudgmentLogFileIsMove moves an nlog.txt left
 * from an earlier day to a dated name, and DeleteOldLogs removes files by age. Both methods
 * swallow every error.
 */
using System;
using System.IO;

namespace K.Core.Tools
{
    /// <summary>
    /// 程序目录 Logs 下的日志文件整理
    /// </summary>
    public static class NlogHelper
    {
        private static readonly string LogDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");

        /// <summary>
        /// 当前日志 nlog.txt 不是今天写的就移走，按最后写入日期改名存放
        /// </summary>
        public static void JudgmentLogFileIsMove()
        {
            try
            {
                var file = new FileInfo(Path.Combine(LogDir, "nlog.txt"));
                // Only the date of the last write is compared, so a file written at any time on an
                // earlier day is moved, and one written today stays.
                if (file.Exists && file.LastWriteTime.Date < DateTime.Today)
                {
                    var target = Path.Combine(LogDir, $"nlog_{file.LastWriteTime:yyyyMMdd}.txt");
                    // If a file with the dated name already exists, nlog.txt stays where it is and
                    // is not merged.
                    if (!File.Exists(target))
                    {
                        file.MoveTo(target);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 删除 Logs 下（含子目录）超过指定天数没有写入的文件
        /// </summary>
        public static void DeleteOldLogs(int days)
        {
            try
            {
                // Zero or negative days turn off the cleanup.
                if (days <= 0 || !Directory.Exists(LogDir))
                {
                    return;
                }
                // The limit is an exact time, not midnight: with days 7, a file is deleted once it
                // has gone 7 × 24 hours without a write.
                var limit = DateTime.Now.AddDays(-days);
                // Every file in every subfolder is included, whatever its extension, including an
                // old nlog.txt.
                foreach (var f in Directory.GetFiles(LogDir, "*", SearchOption.AllDirectories))
                {
                    // A file that is locked or denied is skipped, and the loop goes on to the
                    // rest.
                    try
                    {
                        if (File.GetLastWriteTime(f) < limit)
                        {
                            File.Delete(f);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
