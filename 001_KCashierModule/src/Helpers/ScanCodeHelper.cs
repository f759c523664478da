using K.Controls.Tools;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Windows.Threading;

namespace K.CashierModule.Helpers
{
    /// <summary>
    /// Collects key presses into a code and raises ScanSuccesEvent after a 60 ms gap or Return; it
    /// also records key intervals so IsScan can tell a scanner from typing.
    /// </summary>
    public class ScanCodeHelper
    {
        private StringBuilder StrResult;
        private bool isEnterFinish;
        public delegate void ScanSuccesEventHandler(string barcode, Key key);
        public event ScanSuccesEventHandler ScanSuccesEvent;
        private DispatcherTimer timer;
        private Key CurrentKey;
        private readonly Stopwatch sw = new Stopwatch();
        int DelayTime = 200;
        private List<int> durations = new List<int>();

        public ScanCodeHelper(ScanSuccesEventHandler scanSuccesEvent)
        {
            StrResult = new StringBuilder();
            ScanSuccesEvent = scanSuccesEvent;
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(0.06);
            timer.Tick += Timer_Elapsed;
        }

        /// <summary>
        /// Stopping the timer here only detaches the handlers; this throws if no handler remains,
        /// because GetInvocationList is called on a null event.
        /// </summary>
        ~ScanCodeHelper()
        {
            if (timer != null) timer.Stop();
            foreach (var d in ScanSuccesEvent.GetInvocationList())
            {
                ScanSuccesEvent -= d as ScanSuccesEventHandler;
            }
        }

        private void Timer_Elapsed(object sender, EventArgs e)
        {
            timer?.Stop();
            ScanSuccesEvent(PerformScanSuccess(), CurrentKey);
        }

        public void AnalysisKey(Key key)
        {
            // The interval is recorded before the Return check, so keys pressed while a finished
            // scan is pending still count toward timing.
            sw.Stop();
            AddDuration(key);
            sw.Restart();
            if (isEnterFinish)
            {
                return;
            }
            CurrentKey = key;
            var strKey = CurrentKey.ToString();
            if (!string.IsNullOrEmpty(strKey))
            {
                StrResult.Append(strKey);
            }
            if (key == Key.Return)
            {
                isEnterFinish = true;
                timer?.Stop();
                // Return fires the event at once instead of waiting for the timer; isEnterFinish
                // blocks further keys until PerformScanSuccess clears it.
                Timer_Elapsed(null, null);
            }
            else if (!timer.IsEnabled)
            {
                timer.Start();
            }
            else
            {
                timer.Stop();
                timer.Start();
            }
        }
        /// <summary>
        /// Key names such as "D1" are appended as they are, so the caller gets enum names, not
        /// characters.
        /// </summary>
        private string PerformScanSuccess()
        {
            isEnterFinish = false;
            var str = "";
            if (StrResult != null)
            {
                str = StrResult.ToString().Trim();
            }
            StrResult?.Clear();
            if (timer.IsEnabled)
            {
                timer.Stop();
            }
            return str;
        }

        public List<int> GetDurations()
        {
            return durations;
        }

        public void ResetDurations()
        {
            durations = new List<int>();
            sw.Reset();
        }

        public void AddDuration(Key key)
        {
            // A zero first reading means the stopwatch had not been running yet, so there is no
            // real interval to record.
            if (durations.Count == 0)
            {
                if((int)sw.Elapsed.TotalMilliseconds == 0) return;
            }
            // A leading function key other than Return is skipped, so a modifier press does not
            // skew the timings.
            if (durations.Count == 0 && key != Key.Return && key.IsFunctionKey())
            {
                return;
            }
            durations.Add((int)sw.Elapsed.TotalMilliseconds);
        }

        /// <summary>
        /// Fast, steady intervals mean a scan. Longer inputs may have a higher average, e.g. 15+
        /// keys at 75 ms or less, 10–14 at 50 ms or less, 5–9 at 25 ms or less.
        /// </summary>
        public bool IsScan()
        {
            if (durations.Count <= 1)
            {
                return false;
            }

            if (durations.Count == 2)
            {
                // With two samples, a ratio above 3 (e.g. 10 and 40 ms) counts as human; a zero
                // minimum is replaced by 0.01 to avoid dividing by zero.
                if ((double)durations.Max() / ((double)(durations.Min() == 0 ? 0.01 : durations.Min())) > 3) return false;
            }

            var avg = durations.Average();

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

            // Too many outliers beyond 1.75 standard deviations means typing; the allowed count
            // grows as log2(n), e.g. 8 samples allow fewer than 3.
            if (durations.Count(x => Math.Abs(x - avg) > (1.75 * standardDeviation)) >= (int)Math.Log(durations.Count, 2))
            {
                return false;
            }

            return true;
        }

    }
}
