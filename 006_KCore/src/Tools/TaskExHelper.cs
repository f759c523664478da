/*
 * Runs work on a new background thread for each call and exposes the outcome as a Task through a
 * TaskCompletionSource. Delay completes a task from a one-shot timer, the same way TaskEx.Delay
 * does.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace K.Core.Tools
{
    public class TaskExHelper
    {
        public static Task Run(Action action, Action final = null)
        {
            var tcs = new TaskCompletionSource<object>();
            // Background threads do not keep the process alive when it exits.
            new Thread(() =>
            {
                try
                {
                    action();
                    // The task completes before final runs, so awaiting code may resume before
                    // final has finished.
                    tcs.SetResult(null);
                }
                catch (Exception ex)
                {
                    // An exception from action faults the returned task instead of escaping the
                    // thread, and final still runs afterwards.
                    tcs.SetException(ex);
                }
                finally
                {
                    final?.Invoke();
                }
            })
            { IsBackground = true }.Start();
            return tcs.Task;
        }

        public static Task<TResult> Run<TResult>(Func<TResult> function)
        {
            var tcs = new TaskCompletionSource<TResult>();

            new Thread(() =>
            {
                try
                {
                    // An exception from function faults the returned task instead of escaping the
                    // thread.
                    tcs.SetResult(function());
                }
                catch (Exception ex)
                {
                    tcs.SetException(ex);
                }
            }) { IsBackground = true }.Start();

            return tcs.Task;
        }

        public static Task Delay(int milliseconds)
        {
            var tcs = new TaskCompletionSource<object>();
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
