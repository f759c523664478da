/*
 * Provides one clock for the whole program that follows the server time. Restart records a parsed
 * server time and restarts a stopwatch. GetDt then returns that time plus the elapsed time, so
 * later changes to the local clock have no effect. Both methods use the same lock, and until the
 * first successful Restart, local time is returned.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace K.Core.Tools
{
    /// <summary>
    /// 以服务器时间为准的时钟：心跳带来服务器时间后重新计时，之后的时间 = 服务器时间 + 经过的时间
    /// </summary>
    public class DateHelper
    {
        private static readonly DateHelper instance = new DateHelper();
        private readonly Stopwatch stopwatch = new Stopwatch();
        /// <summary>
        /// This stays null until a time string parses; after that it is only replaced, never
        /// cleared.
        /// </summary>
        private DateTime? serverTime;
        private readonly object locker = new object();

        private DateHelper()
        {
        }

        public static DateHelper Instance()
        {
            return instance;
        }

        /// <summary>
        /// 用服务器时间重新计时，时间串为空或无法解析时沿用当前时钟；返回新的当前时间
        /// </summary>
        public DateTime Restart(string now)
        {
            lock (locker)
            {
                // Parsing uses the invariant culture. A string that fails to parse leaves the
                // previous base time and stopwatch running unchanged.
                if (!string.IsNullOrEmpty(now) && DateTime.TryParse(now, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime time))
                {
                    serverTime = time;
                    stopwatch.Restart();
                }
                return GetDt();
            }
        }

        /// <summary>
        /// 当前时间；还没有服务器时间时取本机时间
        /// </summary>
        public DateTime GetDt()
        {
            lock (locker)
            {
                // The stopwatch measures a monotonic interval, so the result moves forward
                // steadily from the last server time.
                return serverTime.HasValue ? serverTime.Value.Add(stopwatch.Elapsed) : DateTime.Now;
            }
        }
    }
}
