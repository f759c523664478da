/*
 * Ends the process with exit code 0 as soon as a debugger is attached or a running process has a
 * name from a fixed list. Cracker starts a thread-pool timer that runs Check once straight away
 * and then periodically for the life of the program. The static timer field both keeps the timer
 * alive and stops it being started twice.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace K.Core.Tools
{
    /// <summary>
    /// 防破解：定时检查是否有调试器附加或破解工具在运行，发现即退出程序
    /// </summary>
    public static class CrackerHelper
    {
        /// <summary>
        /// 调试、反编译工具的进程名
        /// </summary>
        private static readonly string[] CrackerProcesses = new string[]
        {
            "dnSpy", "dnSpy-x86", "ILSpy", "de4dot", "de4dot-x64", "Reflector", "x64dbg", "x32dbg", "ollydbg", "ida", "ida64"
        };

        private static Timer timer;

        /// <summary>
        /// 立即检查一次，之后每隔 seconds 秒检查一次
        /// </summary>
        public static void Cracker(int seconds)
        {
            // Only the first call takes effect; later calls are ignored, even with a different
            // interval.
            if (timer != null)
            {
                return;
            }
            // The interval is at least one second, so 0 or a negative value becomes 1.
            var period = TimeSpan.FromSeconds(Math.Max(1, seconds));
            timer = new Timer(_ => Check(), null, TimeSpan.Zero, period);
        }

        private static void Check()
        {
            if (Debugger.IsAttached || HasCrackerProcess())
            {
                Environment.Exit(0);
            }
        }

        private static bool HasCrackerProcess()
        {
            try
            {
                return Process.GetProcesses().Any(p =>
                {
                    // Reading the name of a process that has just exited can throw; that process
                    // is treated as not matching.
                    try
                    {
                        // The match is on the whole name, ignoring case. "IDA64" matches; a name
                        // that only contains a listed entry does not.
                        return CrackerProcesses.Contains(p.ProcessName, StringComparer.OrdinalIgnoreCase);
                    }
                    catch (Exception)
                    {
                        return false;
                    }
                });
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
