/*
 * Sets the machine's local clock through Win32 SetLocalTime, with at most one attempt per process.
 * The static flag is set in finally, whether the call succeeds, returns false or throws, so every
 * later call returns false and leaves the clock alone. On failure, the error text is written to
 * msg.
 */
using System;
using System.Runtime.InteropServices;

namespace K.CashierModule.Helpers
{
    public class SystemTimeHelper
    {
        /// <summary>
        /// Once true, this stays true for the life of the process.
        /// </summary>
        private static bool hasChangeSystemTime;

        [DllImport("kernel32.dll", EntryPoint = "SetSystemTime", SetLastError = true)]
        private static extern bool SetSystemTime(ref SYSTEMTIME st);
        [DllImport("kernel32.dll", EntryPoint = "SetLocalTime", SetLastError = true)]
        private static extern bool SetLocalTime(ref SYSTEMTIME st);

        #region OnlyDate
        /// <summary>
        /// Returns true only if SetLocalTime succeeded. msg is left unchanged on success and on a
        /// repeat call.
        /// </summary>
        public static bool SetSystemTime(DateTime time, ref string msg)
        {
            bool success = false;
            if (hasChangeSystemTime) { return success; }
            try
            {
                SYSTEMTIME st = new SYSTEMTIME();

                st.wYear = (ushort)time.Year;
                st.wMonth = (ushort)time.Month;
                // DayOfWeek numbers Sunday as 0, the same as SYSTEMTIME's wDayOfWeek.
                st.wDayOfWeek = (ushort)(int)time.DayOfWeek;
                st.wDay = (ushort)time.Day;
                st.wHour = (ushort)time.Hour;
                st.wMinute = (ushort)time.Minute;
                st.wSecond = (ushort)time.Second;
                st.wMilliseconds = (ushort)time.Millisecond;

                // The fields are read as local time, not UTC. Without the system-time privilege,
                // the call returns false.
                success = SetLocalTime(ref st);
                // GetLastWin32Error returns the call's error code because the import declares
                // SetLastError = true.
                if (!success) { msg = string.Format("Unable to set system time. Error code: {0}", Marshal.GetLastWin32Error()); }
            }
            catch (Exception exception)
            {
                msg = exception.Message;
            }
            finally
            {
                hasChangeSystemTime = true;
            }
            return success;
        }

        #endregion

        // SYSTEMTIME structure used by SetSystemTime and SetLocalTime.
        private struct SYSTEMTIME
        {
            /// <summary>
            /// Eight ushort fields in this order match the native layout of eight WORDs.
            /// </summary>
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;

            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }
    }


}
