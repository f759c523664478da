/*
 * Gathers keystrokes into a buffer and restarts a 20 ms DispatcherTimer on every key. Once 20 ms
 * pass with no new key, the tick hands the trimmed buffer and the last key to ScanSuccesEvent,
 * then clears the buffer. The handler passed to the constructor is the event's first subscriber.
 */
using System;
using System.Text;
using System.Windows.Input;
using System.Windows.Threading;

namespace K.CashierModule.Helpers
{
    public class ScanCodeHelperEx
    {
        private StringBuilder StrResult;
        private bool isEnterFinish;
        public delegate void ScanSuccesEventHandler(string barcode, Key key);
        public event ScanSuccesEventHandler ScanSuccesEvent;
        private DispatcherTimer timer;
        private Key CurrentKey;
        int DelayTime = 200;

        public ScanCodeHelperEx(ScanSuccesEventHandler scanSuccesEvent)
        {
            StrResult = new StringBuilder();
            ScanSuccesEvent = scanSuccesEvent;
            // Send is the highest dispatcher priority, so the tick runs ahead of other queued
            // UI-thread work.
            timer = new DispatcherTimer(DispatcherPriority.Send);
            // This is the 20 ms quiet gap that ends a burst.
            timer.Interval = TimeSpan.FromSeconds(0.02);
            timer.Tick += Timer_Elapsed;
        }

        ~ScanCodeHelperEx()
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
            if (isEnterFinish)
            {
                return;
            }
            CurrentKey = key;
            // Digit keys become their digit, e.g. Key.D7 - Key.D0 = 7 gives "7", and NumPad3 gives
            // "3". Every other key adds its enum name, e.g. Key.A gives "A".
            var strKey = CurrentKey >= Key.D0 && CurrentKey <= Key.D9 ? (CurrentKey - Key.D0).ToString()
                : CurrentKey >= Key.NumPad0 && CurrentKey <= Key.NumPad9 ? (CurrentKey - Key.NumPad0).ToString()
                : CurrentKey.ToString();
            if (!string.IsNullOrEmpty(strKey))
            {
                StrResult.Append(strKey);
            }
            
            if (!timer.IsEnabled)
            {
                timer.Start();
            }
            else
            {
                // Stopping and starting again measures the gap from the latest key. For example,
                // keys at 0, 10 and 25 ms give one tick at 45 ms.
                timer.Stop();
                timer.Start();
            }
        }
        private string PerformScanSuccess()
        {
            // Clearing the buffer and stopping the timer makes the next key start a new code.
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

    }

}
