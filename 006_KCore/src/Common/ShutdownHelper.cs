/*
 * Writes out buffered NLog messages, then shuts NLog down; flushing first keeps lines still queued
 * from being lost when the process ends.
 */
using NLog;

namespace K.Core.Common
{
    /// <summary>
    /// 退出程序前的收尾
    /// </summary>
    public class ShutdownHelper
    {
        /// <summary>
        /// 进程随后会被结束：先把日志写完并关闭日志
        /// </summary>
        public static void ShutdownMethod()
        {
            LogManager.Flush();
            LogManager.Shutdown();
        }
    }
}
