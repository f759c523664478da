/*
 * Provides a timer-backed Delay that returns a task completing after the given number of
 * milliseconds.
 */
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace K.Core.Tools
{
    /// <summary>
    /// 增加Delay静态方法
    /// </summary>
    public static class TaskEx
    {

        /// <summary>
        /// 毫秒
        /// </summary>
        /// <param name="milliseconds"></param>
        /// <returns></returns>
        public static Task Delay(int milliseconds)
        {
            var tcs = new TaskCompletionSource<object>();
            // The timer fires once, disposes itself and completes the task with null. A zero or
            // negative value makes the Timer constructor throw.
            var timer = new System.Timers.Timer(milliseconds) { AutoReset = false };
            timer.Elapsed += delegate
            {
                timer.Dispose();
                tcs.SetResult(null);
            };
            timer.Start();
            return tcs.Task;
        }
    }
}
