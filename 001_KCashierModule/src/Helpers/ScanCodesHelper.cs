using K.Controls.Tools;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Windows.Input;

namespace K.CashierModule.Helpers
{
    /// <summary>
    /// Passes every analysed key to the view's callback and keeps the keys and the intervals
    /// between them, so IsScan can tell a scanner's burst from typing and GetKeyCharResult gives
    /// back the scanned code.
    /// </summary>
    public class ScanCodesHelper
    {
        private readonly Action<Key> scanSuccess;
        private readonly Stopwatch sw = new Stopwatch();
        private List<int> durations = new List<int>();
        private List<string> result = new List<string>();
        private List<string> keyCharResult = new List<string>();

        /// <summary>
        /// Longest interval (ms) a key may follow the previous one in strict scan mode.
        /// </summary>
        private const int StrictMaxDuration = 60;

        public ScanCodesHelper(Action<Key> scanSuccess)
        {
            this.scanSuccess = scanSuccess;
        }

        /// <summary>
        /// Records the interval since the previous key and the key itself, then hands the key to
        /// the callback. Any other key than a letter or digit is kept only once keys are gathered,
        /// so it is the last key a delayed quick key compares with; pressed alone it is not kept
        /// and the view runs it at once. Only letters and digits make up the code.
        /// </summary>
        public void AnalysisKey(Key key)
        {
            sw.Stop();
            AddDuration(key);
            sw.Restart();
            if (key.IsLetterOrDigit())
            {
                result.Add(key.ToString());
                keyCharResult.Add(KeyToChar(key));
            }
            else if (result.Count > 0)
            {
                result.Add(key.ToString());
            }
            scanSuccess?.Invoke(key);
        }

        /// <summary>
        /// Key names gathered since the last reset (e.g. "D1", "A", "Escape"); a copy, so a later key does
        /// not change a list a caller holds.
        /// </summary>
        public List<string> GetResult()
        {
            return new List<string>(result);
        }

        /// <summary>
        /// The characters of the gathered keys, i.e. the scanned code.
        /// </summary>
        public List<string> GetKeyCharResult()
        {
            return new List<string>(keyCharResult);
        }

        /// <summary>
        /// Clears the gathered keys and their intervals.
        /// </summary>
        public void Reset()
        {
            result = new List<string>();
            keyCharResult = new List<string>();
            ResetDurations();
        }

        /// <summary>
        /// IsScan, and every key came within StrictMaxDuration of the one before.
        /// </summary>
        public bool IsScanStrictMode()
        {
            return IsScan() && durations.All(x => x <= StrictMaxDuration);
        }

        /// <summary>
        /// Maps the US-layout Shift+digit symbols back to their digits.
        /// </summary>
        public string ConvertShiftCode(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            const string shifted = ")!@#$%^&*(";
            var sb = new StringBuilder();
            foreach (var c in str)
            {
                int index = shifted.IndexOf(c);
                sb.Append(index >= 0 ? (char)('0' + index) : c);
            }
            return sb.ToString();
        }

        private static string KeyToChar(Key key)
        {
            if (key >= Key.D0 && key <= Key.D9)
            {
                return ((char)('0' + (key - Key.D0))).ToString();
            }
            if (key >= Key.NumPad0 && key <= Key.NumPad9)
            {
                return ((char)('0' + (key - Key.NumPad0))).ToString();
            }
            return key.ToString();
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
                if (durations.Max() / ((double)(durations.Min() == 0 ? 0.01 : durations.Min())) > 3) return false;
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
