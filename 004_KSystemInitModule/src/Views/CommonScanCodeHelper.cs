/*
 * Buffers key presses that a caller feeds in one at a time. Each key is kept in two forms: its key
 * name and, where it maps to one, the character it types. Both are passed to the callback when
 * Enter arrives or when the timer expires after the last key. Every key also records the gap since
 * the previous key. IsScan judges those gaps to tell a scanner burst apart from typing. The gap
 * list is reset only after the callback returns, so IsScan must be called from inside the callback
 * to see the input that just ended. DispatcherTimer raises its ticks on the dispatcher thread.
 */
using K.Controls.Tools;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Windows.Threading;

namespace K.SystemInitModule.Views
{
    /// <summary>
    /// 扫码器：收集按键，间隔超时或回车时回调（按键名串、输入的字符、最后一个键）；
    /// 同时记录按键间隔，IsScan 据此区分扫码枪与手工输入
    /// </summary>
    public class CommonScanCodeHelper
    {
        /// <summary>
        /// Holds the key names joined together. Typing "12" then Enter gives "D1D2Return".
        /// </summary>
        private readonly StringBuilder StrResult = new StringBuilder();
        /// <summary>
        /// Holds only the characters that ToChar could map, so function keys and Enter add nothing
        /// here.
        /// </summary>
        private readonly StringBuilder StrInput = new StringBuilder();
        public delegate void ScanSuccesEventHandler(string barcode, string input, Key key);
        public event ScanSuccesEventHandler ScanSuccesEvent;
        private readonly DispatcherTimer timer;
        private Key CurrentKey;
        private readonly Stopwatch sw = new Stopwatch();
        /// <summary>
        /// Holds the millisecond gaps between consecutive keys of the current input. A new list is
        /// created after each flush.
        /// </summary>
        private List<int> durations = new List<int>();

        /// <param name="scanSuccesEvent">回调</param>
        /// <param name="seconds">按键间隔超过该秒数即结束本次输入</param>
        public CommonScanCodeHelper(ScanSuccesEventHandler scanSuccesEvent, double seconds)
        {
            ScanSuccesEvent = scanSuccesEvent;
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(seconds);
            timer.Tick += Timer_Elapsed;
        }

        private void Timer_Elapsed(object sender, EventArgs e)
        {
            // Stopping the timer first keeps a flush triggered by Enter from being followed by a
            // second, empty flush when the timer would have expired.
            timer.Stop();
            var barcode = StrResult.ToString().Trim();
            var input = StrInput.ToString();
            StrResult.Clear();
            StrInput.Clear();
            ScanSuccesEvent?.Invoke(barcode, input, CurrentKey);
            // 回调里已用 IsScan 判断过，下次输入重新计时
            durations = new List<int>();
            sw.Reset();
        }

        /// <summary>
        /// 分析按键
        /// </summary>
        public void AnalysisKey(Key key)
        {
            // Stopping the stopwatch fixes the gap since the previous key before AddDuration reads
            // it. Restart then starts measuring toward the next key.
            sw.Stop();
            AddDuration(key);
            sw.Restart();
            CurrentKey = key;
            StrResult.Append(key.ToString());
            var ch = ToChar(key);
            if (ch != null)
            {
                StrInput.Append(ch.Value);
            }
            if (key == Key.Return)
            {
                Timer_Elapsed(null, null);
            }
            else
            {
                // Stopping and starting the timer restarts its countdown, so the flush happens the
                // configured number of seconds after the last key rather than the first.
                timer.Stop();
                timer.Start();
            }
        }

        /// <summary>
        /// 按键对应的字符，数字、字母（按 Shift 区分大小写）与常用符号，其余为 null
        /// </summary>
        private static char? ToChar(Key key)
        {
            if (key >= Key.D0 && key <= Key.D9)
            {
                return (char)('0' + (key - Key.D0));
            }
            if (key >= Key.NumPad0 && key <= Key.NumPad9)
            {
                return (char)('0' + (key - Key.NumPad0));
            }
            if (key >= Key.A && key <= Key.Z)
            {
                var c = (char)('a' + (key - Key.A));
                // Case comes from the live Shift state at the moment of the call. If keys are fed
                // in later than they were pressed, the case may not match the original typing.
                return (Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift ? char.ToUpper(c) : c;
            }
            switch (key)
            {
                case Key.OemMinus:
                case Key.Subtract:
                    return '-';
                case Key.OemPeriod:
                case Key.Decimal:
                    return '.';
                case Key.OemQuestion:
                case Key.Divide:
                    return '/';
                default:
                    return null;
            }
        }

        private void AddDuration(Key key)
        {
            // 第一次按键没有间隔
            if (durations.Count == 0)
            {
                // After a reset, the stopwatch reads zero on the first key, so no gap is recorded
                // for it.
                if ((int)sw.Elapsed.TotalMilliseconds == 0) return;
            }
            // While no gap is recorded yet, a key that IsFunctionKey reports, other than Return,
            // adds no gap. This keeps a stray leading key from skewing the timings.
            if (durations.Count == 0 && key != Key.Return && key.IsFunctionKey())
            {
                return;
            }
            durations.Add((int)sw.Elapsed.TotalMilliseconds);
        }

        /// <summary>
        /// 按键间隔短且均匀为扫码
        /// </summary>
        public bool IsScan()
        {
            // A single gap gives nothing to compare against, so one or two keys never count as a
            // scan.
            if (durations.Count <= 1)
            {
                return false;
            }
            if (durations.Count == 2)
            {
                // With two gaps, one may be at most three times the other. For example, gaps of 10
                // and 40 give a ratio of 4, so the input is not a scan. A zero minimum is treated
                // as 0.01 to avoid dividing by zero.
                if (durations.Max() / ((double)(durations.Min() == 0 ? 0.01 : durations.Min())) > 3) return false;
            }
            var avg = durations.Average();
            // Longer inputs allow a higher average: at least 15 gaps may average up to 75 ms, 10
            // to 14 gaps up to 50 ms, and 5 to 9 gaps up to 25 ms. Any input that passes one of
            // these is accepted without the spread test.
            if (durations.Count >= 15 && avg <= 75)
            {
                return true;
            }
            if (durations.Count >= 10 && durations.Count < 15 && avg <= 50)
            {
                return true;
            }
            if (durations.Count >= 5 && durations.Count < 10 && avg <= 25)
            {
                return true;
            }
            if (avg > 60)
            {
                return false;
            }
            double sumOfSquaresOfDifferences = durations.Select(val => (val - avg) * (val - avg)).Sum();
            double standardDeviation = Math.Sqrt(sumOfSquaresOfDifferences / durations.Count);
            // The input is rejected when at least floor(log2 n) gaps lie more than 1.75 standard
            // deviations from the mean. With 4 gaps, two such outliers reject it. With 2 or 3
            // gaps, a single outlier is enough.
            if (durations.Count(x => Math.Abs(x - avg) > (1.75 * standardDeviation)) >= (int)Math.Log(durations.Count, 2))
            {
                return false;
            }
            return true;
        }
    }
}
